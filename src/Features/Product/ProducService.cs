/*
 * Manages products for an invoicing API: it creates, updates and soft-deletes products, categories
 * and discounts, lists units of measurement, records stock movements and prepares label-printing
 * data. Most public methods follow one pattern. They resolve the caller's permission detail from a
 * user identifier and run ProductDomain or role checks, where a Response with a non-empty Message
 * means rejection and is returned at once. They then query repositories through specifications and
 * stage changes on the shared IUnitOfWork, which one Complete call commits. Products loaded by raw
 * id are filtered through ProductBelongsToEnterprise. Stock changes are written through
 * IInventoryService before the product row is updated.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Inventories;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Features.Invoices.DTOS;
using FacturacionApi.Features.Product.Models;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Common;
using FacturacionApi.Models.Entities.Inventories;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.ProductsModel;
using FacturacionApi.Models.Entities.Specifications.Discounts;
using FacturacionApi.Models.Entities.Specifications.Invoices;
using GetDiscountByProductId = FacturacionApi.Models.Entities.Specifications.Discounts.GetDiscountByProductId;
using FacturacionApi.Models.Entities.Specifications.Product;
using FacturacionApi.Models.Entities.SupplierModel;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Threading.Tasks;

namespace FacturacionApi.Features.Product
{
    public class ProducService :IProductService
    {
        /// <summary>
        /// Shared unit of work: AddEntity and UpdateEntity only stage changes, and the next
        /// Complete persists them together. That is why bulk deletes and per-product discounts are
        /// committed in one call. A Complete result of zero or less is treated everywhere as a
        /// failed save.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;

        /// <summary>
        /// Validation rules; each Verify call returns a Response whose non-empty Message is a
        /// rejection that callers pass back unchanged.
        /// </summary>
        private readonly ProductDomain _productDomain;

        private readonly ITokenService _tokenService;

        private readonly IInventoryService _inventoryService;

        /// <summary>
        /// Used by AddProduct, AddProductTransaccion, AddNewDiscount and DeleteDiscount to get
        /// permissions and to check the role against the super-admin/admin set. The other methods
        /// use the private GetUserPermisionDetail instead.
        /// </summary>
        private readonly IComonService _comomService;

        /// <summary>
        /// Only PrintProductInformation uses this, to turn label data into JSON.
        /// </summary>
        private readonly IInvoicesServices _invoiceService;

        /// <summary>
        /// Read only by TestAudio, for the key and the endpoint URL.
        /// </summary>
        private readonly IConfiguration _configuration;


        public ProducService(IUnitOfWork unitofWork, ProductDomain productDomain,ITokenService tokenService,IInventoryService inventoryService, IComonService  comomService, IInvoicesServices invoicesServices, IConfiguration configuration)
        {
            _unitOfWork = unitofWork;

            _productDomain = productDomain;

            _tokenService= tokenService;

            _inventoryService = inventoryService;

            _comomService = comomService;

            _invoiceService = invoicesServices;

            _configuration = configuration;

        }

        #region POST

        /// <summary>
        /// Validation stops at the first failure and runs in this order: permissions, admin role,
        /// code rules, supplier, warehouse stock rule, localization, then VerifyProduct. Only after
        /// all of them pass are defaults filled in and the product saved. For goods in an
        /// inventory-tracked warehouse an initial inventory transaction is also recorded.
        /// </summary>
        public async Task<Response> AddProduct(ProductDTO request)
        {

            UserPermisionDetail userPermisions = _comomService.GetUserPermisionDetail(request.userIdentifiquer);

            Response result = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(result.Message))
            {
                return result;
            }

            Response userResult = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisions.Role);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            // Supplier 0 means none was chosen. It is replaced by the configured default before
            // the supplier lookup below, so that lookup has to find the default supplier row.
            if (request.supplier == 0)
            {
                request.supplier = Common.Configuration.DefaultSupplierId;
            }

            #region Identificadores
            // A manual code must be at least 3 characters long: "12" is rejected and "123" passes.
            // Only the length is checked here, not the characters.
            if (request.generateCode == false && request.code.Length < 3)
            {
                return new Response
                {
                    Message = "El codigo ingresado debe tener minimo 3 numeros"
                };

            }

            // Uniqueness of a manual code is checked only within the caller's enterprise.
            // Generated codes skip this check because GenerateCode derives them from the
            // enterprise's existing numeric codes.
            if (request.generateCode == false)
            {
                GetProductByCode productByCode = new GetProductByCode(request.code, userPermisions.EnterpriseId);
                Products productExist = await _unitOfWork.Repository<Products>().GetByIdWithSpec(productByCode);

                if (productExist != null)
                {
                    return new Response
                    {
                        Message = $"El producto con el codigo {request.code} ya existe"
                    };
                }
            }

            Suppliers suppliers = await _unitOfWork.Repository<Suppliers>().GetByIdAsync(request.supplier);

            if(suppliers == null)
            {
                return new Response
                {
                    Message = "El proveedor no se encuentra registrado"
                };
            }

            // The warehouse comes from the caller's permissions, not from the request. Its
            // HasInventoryActive flag decides the quantity rule below and whether an initial
            // inventory transaction is written after saving.
            WareHouse wareHouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);

            // In inventory-tracked warehouses, goods need a positive starting quantity. Services
            // are exempt, and warehouses without inventory management accept 0.
            if(wareHouse.HasInventoryActive && request.quantity <= 0 && !request.isAService)
            {
                return new Response { Message = "La cantidad de inventario no puede ser menor o igual a 0 cuando cuando tiene activado la gestion de inventario" };
            }


            int localizationId = 0;

            // A value equal to Common.Properties.DefaultLocalization picks the localization that
            // the LocalizationToProduct spec finds for the warehouse. Any other value is looked up
            // by id and kept only if it belongs to the caller's warehouse; otherwise it becomes 0.
            if (request.localization == Common.Properties.DefaultLocalization)
            {
                localizationId = await GetDefaultLocalization(userPermisions.WareHouseId); 
            } else
            {
                localizationId =await GetLocalizationById(request.localization, userPermisions.WareHouseId);    
            }

            // 0 is the "not usable" result of GetLocalizationById, and this verification turns it
            // into an error response.
            Response localizationResult = _productDomain.VerifyLocalizationToProduct(localizationId);

            if(!string.IsNullOrEmpty(localizationResult.Message))
            {
                return localizationResult;
            }

            

            Response productResult = _productDomain.VerifyProduct(request);

            if (!string.IsNullOrEmpty(productResult.Message))
            {
                return productResult;
            }

            // Unit of measurement 0 and category 0 mean "not chosen" and get configured defaults.
            // This happens after VerifyProduct, so that check sees the original zeros.
            if (request.unitMeasurementId == 0)
            {
                request.unitMeasurementId = Common.Configuration.DefaultUnitMeasurement;
            }

            if (request.categoryId == 0)
            {
                request.categoryId = Common.Configuration.DefaultProductCategory;
            }

            string code = request.code;

            // Generated codes are numbered per enterprise of the caller's warehouse; see
            // GenerateCode for a worked example.
            if(request.generateCode == true)
            {
                code = await GenerateCode(wareHouse.EnterpriseId);
            }

            #endregion

            #region Model and Saved
            // The request quantity becomes the starting stock and the purchase price becomes the
            // cost. The product is tied to the caller's enterprise and warehouse.
            Products product = new Products(request.name,request.description,request.price,request.categoryId,request.taxId,
                 localizationId,request.unitMeasurementId,code,request.quantity,request.purcharsePrice,request.supplier,request.isAService,userPermisions.EnterpriseId,userPermisions.WareHouseId);

            _unitOfWork.Repository<Products>().AddEntity(product);

            int resultSave = await _unitOfWork.Complete();

            #endregion

            #region Inventory
            // The initial transaction references product.Id, so it is built after Complete has
            // stored the product. The inventory service is called with true here, while the manual
            // stock transactions further down pass false.
            if (wareHouse.HasInventoryActive && !request.isAService)
            {
                string description = "Inventario inicial";
                InventoryTransaccionDTO transaccion = new InventoryTransaccionDTO(product.Id, request.purcharsePrice, InventaryTypes.CreditType, request.quantity, 0, InventoryTransaccions.Buy, description);

                bool resultTracsacion = await _inventoryService.CreateInventoryTransaccion(transaccion,true);
                if (!resultTracsacion)
                {
                    return new Response
                    {
                        Message = "No se pudo crear la Transaccion"
                    };
                }
            }
            
            #endregion
            if (resultSave <= 0)
            {
                return new Response
                {
                    Message = "Ocurrio un error al guardar el producto en la Base de Datos"
                };
            }

           


            return new Response
            {
                Data = "Exito al guardar los datos"
            };
        }

        /// <summary>
        /// Takes the enterprise's codes that parse as int and returns the maximum plus one.
        /// Example: codes "105", "98" and "A12" give "106". An enterprise with no numeric codes
        /// gets "100". Leading zeros are lost, so a highest code of "007" counts as 7 and the next
        /// code is "8".
        /// </summary>
        private async Task<string> GenerateCode(int enterpriseId)
        {
            ProductsByEnterprise productsByEnterprise = new ProductsByEnterprise(enterpriseId);

            IReadOnlyList<Products> products = await _unitOfWork.Repository<Products>().GetAllWithSpec(productsByEnterprise);

            // Convertir los códigos a enteros y filtrar los números válidos
            var codigosNumericos = products
                .Select(producto =>
                {
                    // -1 marks a non-numeric code and is filtered out next, so a stored code of
                    // exactly "-1" is ignored as well.
                    return int.TryParse(producto.Code, out int codigoNumerico) ? codigoNumerico : -1;
                })
                .Where(codigo => codigo != -1)
                .ToList();

            // Verificar si hay códigos válidos
            if (codigosNumericos.Any())
            {
                // Obtener el máximo de los códigos numéricos válidos
                int maxCodigoNumerico = codigosNumericos.Max();

                // Generar el siguiente número después del máximo
                int siguienteCodigoNumerico = maxCodigoNumerico + 1;

                return siguienteCodigoNumerico.ToString();
            }
            else
            {
                // Si no hay códigos válidos, asignar un código predeterminado
                int codigoPredeterminado = 100;
                return codigoPredeterminado.ToString();
            }
        }

        /// <summary>
        /// Builds a dropdown of every product in the caller's warehouse. It loads the warehouse's
        /// localizations and runs one product query per localization. The first entry is always a
        /// placeholder whose value comes from Common.Configuration.DefaultCostumerRtn. Each product
        /// follows with its Id as value and "Code--Name" as label; for example, Id 7 with code
        /// "101" and name "Soap" gives value "7" and label "101--Soap".
        /// </summary>
        public async Task<Response> GetProductsValues(string userId)
        {
            UserPermisionDetail userPermision = GetUserPermisionDetail(userId);

            LocalizationByWareHouse specification = new LocalizationByWareHouse(userPermision.WareHouseId);

            IReadOnlyList<Localization> localizations = await _unitOfWork.Repository<Localization>().GetAllWithSpec(specification);

            List<Products> products = new List<Products>();

            foreach (var localization in localizations)
            {

                ProductsByLocalizationsSpec bylocalization = new ProductsByLocalizationsSpec(localization.Id);

                IReadOnlyList<Products> productsResult = await _unitOfWork.Repository<Products>().GetAllWithSpec(bylocalization);

                foreach(var product in productsResult)
                {
                    products.Add(product);
                }
            }

            List<DropDownData> productsresult = new List<DropDownData>();

            productsresult.Add(new DropDownData {
                value = Convert.ToString(Common.Configuration.DefaultCostumerRtn), viewValue = "Seleccionar  - 0"
            });

            if (products.Any())
            {
                foreach(var product in products)
                {
                    productsresult.Add(new DropDownData
                    {
                        value = Convert.ToString(product.Id), viewValue =$"{product.Code}--{product.Name}"
                    });
                }
            }


            return new Response
            {
                Data = productsresult
            };
        }

        // The same rule as the ProductsByEnterprise spec: active and of that enterprise.
        private static bool ProductBelongsToEnterprise(Products product, int enterpriseId)
        {
            return product.IsActive && product.EnterpriseId == enterpriseId;
        }

        /// <summary>
        /// Returns the Id of the localization that the LocalizationToProduct spec selects for the
        /// warehouse. The result is dereferenced directly, so the warehouse needs such a
        /// localization.
        /// </summary>
        private async Task<int> GetDefaultLocalization(int WareHouse)
        {
            LocalizationToProduct localizationToProduct = new LocalizationToProduct(WareHouse);

            Localization localization = await _unitOfWork.Repository<Localization>().GetByIdWithSpec(localizationToProduct);

            return localization.Id;
        }

        /// <summary>
        /// Returns the id only when the localization exists and belongs to wareHouseId. 0 stands
        /// for both "missing" and "other warehouse", so a product can't be placed in another
        /// warehouse's localization.
        /// </summary>
        private async Task<int> GetLocalizationById(int id, int wareHouseId)
        {
            LocalizationByIdSpec localization = new LocalizationByIdSpec(id);    

            Localization result =  await _unitOfWork.Repository<Localization>().GetByIdWithSpec(localization);

            return result != null && result.WareHouseId == wareHouseId ? result.Id : 0;
        }

        /// <summary>
        /// Soft delete. The product is found by one spec built from id, name and description, and
        /// it must belong to the caller's enterprise. It is then marked IsActive = false instead of
        /// being removed, which also makes ProductBelongsToEnterprise reject it afterwards.
        /// </summary>
        public async Task<Response> DeleteProduct(ProductDTO request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request.userIdentifiquer);


            Response result = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(result.Message))
            {
                return result;
            }

            GetProductByIdNameAndDescriptionSpec productById = new GetProductByIdNameAndDescriptionSpec(request.Id,request.name,request.description);

            Products product = await _unitOfWork.Repository<Products>().GetByIdWithSpec(productById);

            if (product == null || product.EnterpriseId != userPermisions.EnterpriseId)
            {
                return new Response
                {
                    Message = "El producto no se pudo encontrar"
                };
            }

            // Any positive stock blocks deletion; for example, 3 units left returns a message
            // naming the product and the 3 units. Zero or negative stock lets the delete proceed.
            if(product.ActualInventary > 0)
            {
                return new Response
                {
                    Message = $"El producto {product.Name} tiene {product.ActualInventary} unidades en Stock, no se puede eliminar"
                };
            }

            product.IsActive = false;

            _unitOfWork.Repository<Products>().UpdateEntity(product);

            int resultSave = await _unitOfWork.Complete();

            if (resultSave <= 0)
            {
                return new Response
                {
                    Message = "Hubo un error al momento de actualizar el producto"
                };
            }

            // The deactivated entity is returned as Data.
            return new Response
            {
                Data = product
            };

        }

        /// <summary>
        /// Each listed product is handled on its own. Failures (not found, other enterprise or
        /// stock above 0) are collected by name and do not stop the loop. Successful deactivations
        /// are only staged, and the single Complete after the loop persists all of them.
        /// </summary>
        public async Task<Response> DeleteProductByList(ProductToDeleteRequest request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request.userIdentifiquer);


            Response result = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(result.Message))
            {
                return result;
            }

            string ProductsEliminatedSuccessfully = "";
            string ProductsNotEliminated = "";

            foreach (var item in request.productsToDelete)
            {
                GetProductByIdNameAndDescriptionSpec productById = new GetProductByIdNameAndDescriptionSpec(item.id, item.name, item.description);

                Products product = await _unitOfWork.Repository<Products>().GetByIdWithSpec(productById);


                if (product == null || product.EnterpriseId != userPermisions.EnterpriseId || product.ActualInventary > 0)
                {
                    // Names are appended with a leading comma, so failures "A" and "B" give
                    // ",A,B"; the success list is built the same way.
                    ProductsNotEliminated = ProductsNotEliminated + "," + item.name;
                }
                else {

                    product.IsActive = false;

                    _unitOfWork.Repository<Products>().UpdateEntity(product);

                    ProductsEliminatedSuccessfully = ProductsEliminatedSuccessfully + "," + item.name;
                }

            }

            // One Complete commits every deactivation staged in the loop.
            int resultSave = await _unitOfWork.Complete();

            if (resultSave <= 0)
            {
                return new Response
                {
                    Message = "Hubo un error al momento de actualizar el producto"
                };
            }
            
            // Both strings stay empty only when request.productsToDelete has no items, because
            // each item is appended to one of them.
            if(string.IsNullOrEmpty(ProductsEliminatedSuccessfully) && string.IsNullOrEmpty(ProductsNotEliminated))
            {
                return new Response
                {
                    Message =  "No se encontraron productos para eliminar"
                };
            }

            string ProductsEliminatedSuccessfullymessage = "";
            string ProductsNotEliminatedmessage = "";

            if (!string.IsNullOrEmpty(ProductsEliminatedSuccessfully))
            {
                ProductsEliminatedSuccessfullymessage = "Se eliminaron los siguientes productos: " + ProductsEliminatedSuccessfully;
            }

            if (!string.IsNullOrEmpty(ProductsNotEliminated))
            {
                ProductsNotEliminatedmessage = "No se pudieron eliminar siguientes productos: " + ProductsNotEliminated;
            }

            // The two parts are always joined with " , ". With only successes, the message
            // therefore ends in " , " followed by an empty second part.
            string message = ProductsEliminatedSuccessfullymessage + " , " + ProductsNotEliminatedmessage;

            return new Response
            {
                Data = message
            };
        }

        /// <summary>
        /// Despite the warehouse wording, categories are filtered by the caller's EnterpriseId and
        /// returned as id/name dropdown items. An enterprise without categories gets an empty list
        /// with no message, unlike GetCategoryByEnterprise.
        /// </summary>
        public async Task<Response> GetCategoryByWareHouse(string request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request);

            Response userResult = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            CategoryByEnterpriseSpec categories = new CategoryByEnterpriseSpec(userPermisions.EnterpriseId);


            IReadOnlyList<ProductsCategory> result = await _unitOfWork.Repository<ProductsCategory>().GetAllWithSpec(categories);

            List<DropDownData> categoryValues = new List<DropDownData>();

            foreach (var product in result)
            {
                categoryValues.Add(new DropDownData
                {
                    value = product.Id.ToString(),
                    viewValue = $"{product.Name}"
                });

            }

            return new Response
            {
                Data = categoryValues
            };

        }

        /// <summary>
        /// Returns the category entities themselves and treats an empty result as an error message.
        /// </summary>
        public async Task<Response> GetCategoryByEnterprise(string userId)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(userId);

            Response userResult = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            CategoryByEnterpriseSpec spec = new CategoryByEnterpriseSpec(userPermisions.EnterpriseId);

            IReadOnlyList<ProductsCategory> categories = await _unitOfWork.Repository<ProductsCategory>().GetAllWithSpec(spec);

            if (!categories.Any())
            {
                return new Response
                {
                    Message = "No se pudieron encontrar categorias"
                };
            }

            return new Response
            {
                Data = categories
            };
        }

        /// <summary>
        /// Only the name is required; the description may be empty. The category is attached to the
        /// caller's enterprise, and a positive Complete count means success.
        /// </summary>
        public async Task<Response> AddNewCategory(CategoryDTO category)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(category.userIdentifiquer);

            Response userResult = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            if (string.IsNullOrEmpty(category.name))
            {
                return new Response
                {
                    Message = "Favor agregue un nombre a la categoria"
                };
            }
            ProductsCategory newCategory = new ProductsCategory(userPermisions.EnterpriseId, category.name, category.description);

            _unitOfWork.Repository<ProductsCategory>().AddEntity(newCategory);

            int result = await _unitOfWork.Complete();

            if (result > 0)
            {
                return new Response
                {
                    Data = "Se ha guardado de foma correcta"
                };
            }

            return new Response
            {
                Message = "Hubieron errores al guardar la categoria"
            };
        }

        /// <summary>
        /// Returns the enterprise's units of measurement as id/name dropdown items. If there are
        /// none, the list is empty and no error message is set.
        /// </summary>
        public async Task<Response> GetUMByEnterprise(string request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request);

            Response userResult = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            GetUnitMeasurementByEnterprise measurementByEnterprise = new GetUnitMeasurementByEnterprise(userPermisions.EnterpriseId);

            IReadOnlyList<UnitMeasurement> unitMeasurements = await _unitOfWork.Repository<UnitMeasurement>().GetAllWithSpec(measurementByEnterprise);

            List<DropDownData> um = new List<DropDownData>();

            foreach (var uM in unitMeasurements)
            {
                um.Add(new DropDownData
                {
                    value = uM.Id.ToString(),
                    viewValue = $"{uM.Name}"
                });

            }

            return new Response
            {
                Data = um
            };

        }
        #endregion
        #region Other Methods
        /// <summary>
        /// When GetTokenResponse reports false, a new UserPermisionDetail is returned instead of
        /// null. Callers keep going with that object, and later checks decide how to reject it:
        /// VerifyUserPermisionsToAddProducts, or the WareHouseId == 0 test in
        /// GetDiscountsByWarehouse.
        /// </summary>
        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            bool resultToken = _tokenService.GetTokenResponse(userId);

            if (!resultToken)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }
        #endregion

        #region Get
        /// <summary>
        /// Lists the warehouse's products together with the discount that applies to each right
        /// now. Products are collected per localization of the caller's warehouse, and both the
        /// warehouse and the enterprise must exist. Discounts are loaded once for the warehouse and
        /// matched to products in memory.
        /// </summary>
        public async Task<Response> GetProductByWareHouse(string userId)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(userId);
            LocalizationByWareHouse specification = new LocalizationByWareHouse(userPermisions.WareHouseId);
 
            IReadOnlyList<Localization> localizations = await _unitOfWork.Repository<Localization>().GetAllWithSpec(specification);

            WareHouse warehouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);
            if (warehouse == null)
            {
                return new Response
                {
                    Message = "No hay configuracion de sucursal o tienda principal"
                };
            }

            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userPermisions.EnterpriseId);

            if (enterprise == null)
            {
                return new Response
                {
                    Message = "No tiene una empresa asignada"
                };
            }

            List<Products> products = new List<Products>();

            foreach(var localization in localizations)
            {

                ProductsByLocalizationsSpec productsByLocalization = new ProductsByLocalizationsSpec(localization.Id);

                IReadOnlyList<Products> productsByLocalizationResult = await _unitOfWork.Repository<Products>().GetAllWithSpec(productsByLocalization);

                if (productsByLocalizationResult.Any() && productsByLocalizationResult != null)
                {
                    products.AddRange(productsByLocalizationResult);
                }

              
            }

            // With no products at all, the discount query is skipped and the "not found" message
            // is returned.
            if (products.Count > 0)
            {
                List<ProductResponseDTO> response = new List<ProductResponseDTO>();

                GetAllDiscountByWareHouse ListOfDiscounts = new GetAllDiscountByWareHouse(userPermisions.WareHouseId);

                IReadOnlyList<Discount> discounts = await _unitOfWork.Repository<Discount>().GetAllWithSpec(ListOfDiscounts);

                // Holds the discount for the product being processed. It is reset to 0 at the end
                // of each iteration, so a product without a valid discount does not inherit the
                // previous product's value.
                decimal DiscountForProduct = 0;

                foreach (var product in products)
                {
                    if (discounts.Any())
                    {

                        // Only the first discount whose ProductId equals the product's Id is
                        // considered, even if several exist.
                        Discount findIfDiscountExist = discounts.FirstOrDefault(x => x.ProductId == product.Id);

                        if (findIfDiscountExist != null)
                        {

                            // If the discount has no restrictions, it is always applied. If it is
                            // date-restricted, it applies only when the current time lies between
                            // InitialDate and FinalDate (both inclusive, time of day included). If
                            // it is also quantity-limited, ActualQuantity must additionally be
                            // below MaxQuantities. If it is only quantity-limited, it applies
                            // while ActualQuantity < MaxQuantities. Example: MaxQuantities 50 with
                            // ActualQuantity 50 leaves the discount at 0.
                            if (findIfDiscountExist.HasDateRestriccion || findIfDiscountExist.HasQuantityRestriccion)
                            {
                                if (findIfDiscountExist.HasDateRestriccion == true && DateTime.Now >= findIfDiscountExist.InitialDate && DateTime.Now <= findIfDiscountExist.FinalDate
                                    && (findIfDiscountExist.HasQuantityRestriccion == false || findIfDiscountExist.ActualQuantity < findIfDiscountExist.MaxQuantities))
                                {
                                    DiscountForProduct = findIfDiscountExist.DiscountAssigned;
                                } 
                                else if (findIfDiscountExist.HasDateRestriccion == false && findIfDiscountExist.HasQuantityRestriccion == true && findIfDiscountExist.ActualQuantity < findIfDiscountExist.MaxQuantities)
                                {
                                    DiscountForProduct = findIfDiscountExist.DiscountAssigned;
                                }
                            } else
                            {
                                DiscountForProduct = findIfDiscountExist.DiscountAssigned;
                            }

                              
                        }

                    }

                    // Category, Localization, TaxTypes and UnitMeasurement are read directly, so
                    // the product spec has to load them. Services report 0 in actualInventary,
                    // while inventoryStatus is still computed from the stored ActualInventary.
                    response.Add(new ProductResponseDTO
                    {
                        ProductId = product.Id,
                        ProductName = product.Name,
                        ProductPrice = product.Price,
                        categoryName = product.Category.Name,
                        localizationName = product.Localization.Name,
                        TaxName = product.TaxTypes.Name,
                        inventoryStatus = getStatusInventoryBadge(product.ActualInventary),
                        description = product.Description,
                        purcharsePrice = product.PurcharsePrice,
                        unitMeasurement = product.UnitMeasurement.Name,
                        actualInventary = !product.IsAService ? product.ActualInventary : 0,
                        code = product.Code,
                        discount = DiscountForProduct,
                        isAService = product.IsAService
                    });

                    DiscountForProduct = 0;
                }

                // FindSystemTimeZoneById throws TimeZoneNotFoundException if the host does not
                // know this zone id. The converted time is returned in Message next to the data,
                // so here Message carries a timestamp, not an error.
                TimeZoneInfo centralAmericaTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Central America Standard Time");

                DateTime currentDateTime = TimeZoneInfo.ConvertTime(DateTime.Now, centralAmericaTimeZone);

                // Sorting compares codes as text, so "100" comes before "99".
                return new Response
                {
                    Data = response.OrderBy(x=>x.code),
                    Message = currentDateTime.ToString()
                };
            }

            return new Response
            {
                Message = "No se encontraron productos"
            };
        }

        /// <summary>
        /// Stock of 0 or less gives OUTOFSTOCK, 1 to 20 gives LOWSTOCK, and 21 and above gives
        /// INSTOCK; for example, 20 is LOWSTOCK and 21 is INSTOCK.
        /// </summary>
        string getStatusInventoryBadge(int quantity)
        {
            if (quantity <= 0)
            {
                return "OUTOFSTOCK";
            } else if (quantity > 0 && quantity <= 20)
            {
                return "LOWSTOCK";
            }
            else
            {
                return "INSTOCK";
            }
        }
        #endregion

        #region PUT

        /// <summary>
        /// Partial update. The price is verified first, and then the product is loaded by id and
        /// limited to active products of the caller's enterprise. Only fields the request actually
        /// supplies are overwritten.
        /// </summary>
        public async Task<Response> UpdateProduct(ProductDTO request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request.userIdentifiquer);

            Response result = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(result.Message))
            {
                return result;
            }

            Response productPricetResult = _productDomain.VerifyProductPrice(request);

            if (!string.IsNullOrEmpty(productPricetResult.Message))
            {
                return productPricetResult;
            }

            Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(request.Id);

            // A product that is inactive or belongs to another enterprise is set to null.
            // VerifyProductIsNotNull then reports it the same way as an unknown id. The same
            // filter is used by the other by-id loads below.
            if (product != null && !ProductBelongsToEnterprise(product, userPermisions.EnterpriseId))
            {
                product = null;
            }

            Response productResult = _productDomain.VerifyProductIsNotNull(product);

            if (!string.IsNullOrEmpty(productResult.Message))
            {
                return productResult;
            }

            
            // These values mean "leave unchanged": null name or code, price 0, null or empty
            // description, and purchase price 0. So an update can't set either price to 0 or clear
            // the description, while an empty-string name or code is written as given.
            if(request.name != null)
            {
                product.Name = request.name;
            }


            if(request.price != 0)
            {
                product.Price = request.price;
            }


            if (request.code != null)
            {
                product.Code = request.code;
            }
            if (!string.IsNullOrEmpty(request.description))
            {
                product.Description = request.description;
            }

            if (request.purcharsePrice != 0)
            {
                product.PurcharsePrice = request.purcharsePrice;
            }

            _unitOfWork.Repository<Products>().UpdateEntity(product);

            int resultSave = await _unitOfWork.Complete();

            if (resultSave <= 0)
            {
                return new Response
                {
                    Message = "No se pudo actualizar el producto"
                };
            }

            return new Response
            {
                Data = product
            };





        }
        #endregion

        #region Transaccions
        /// <summary>
        /// Records a manual stock movement. The warehouse's inventory flag is checked first, then
        /// permissions, admin role and VerifyProductTransaccion. The product must be an active good
        /// of the caller's enterprise, and the transaction type picks one of three handlers.
        /// </summary>
        public async Task<Response> AddProductTransaccion(ProductTransaccion request)
        {

            UserPermisionDetail userPermisions = _comomService.GetUserPermisionDetail(request.userId);
            WareHouse wareHouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);

            if (wareHouse.HasInventoryActive==false)
            {
                return new Response
                {
                    Message = "Uste tiene desactivado el inventario automatico, la transaccion no se guardo"
                };
            }

            Response result = _productDomain.VerifyUserPermisionsToAddProducts(userPermisions);

            if (!string.IsNullOrEmpty(result.Message))
            {
                return result;
            }

            Response userResult = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisions.Role);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            Response ResultTransaccion = _productDomain.VerifyProductTransaccion(request);

            if (!string.IsNullOrEmpty(ResultTransaccion.Message))
            {
                return ResultTransaccion;
            }

            Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(request.productId);

            if (product != null && !ProductBelongsToEnterprise(product, userPermisions.EnterpriseId))
            {
                product = null;
            }

            // Services carry no stock, so any inventory movement on them is refused.
            if (product == null)
            {
                return new Response
                {
                    Message = "El producto no es correcto"
                };
            } else if (product.IsAService == true)
            {
                return new Response
                {
                    Message = "El producto es un servicio, no se puede generar una transaccion de inventario"
                };
            }

            // Buy, AdjustmentAdd and AdjustmentReduce are the only handled types. Any other value
            // returns a not-implemented message and changes nothing.
            if(request.transaccionType == InventoryTransaccions.Buy)
            {


                return await CreateBuyTransaccion(request, product);
            }
            else if (request.transaccionType == InventoryTransaccions.AdjustmentAdd)
            {
                return await CreateAdjustmentAddTransaccion(request, product);
            }
            else if (request.transaccionType == InventoryTransaccions.AdjustmentReduce)
            {
                return await CreateAdjustmentReduceTransaccion(request, product);
            }

            return new Response
            {
                Message = "Esta funcion aun no se ha implementado"
            };



        }

        /// <summary>
        /// A purchase adds the bought quantity to stock and makes the unit cost the weighted
        /// average of old stock and the new purchase. It also replaces the sale price with
        /// request.priceSale. Example: 10 units at 5.00 (50.00) plus 5 bought at 8.00 (40.00) gives
        /// 15 units at 90.00 / 15 = 6.00.
        /// </summary>
        private async Task<Response> CreateBuyTransaccion(ProductTransaccion request,Products product)
        {

            decimal TotalPurcharsePriceInStock = product.ActualInventary * product.PurcharsePrice;
            decimal TotalBuyCostPrice =  request.buyCost * request.quantity;
 
            int TotalActualInventory = product.ActualInventary + request.quantity;
            // When the resulting stock is 0, the average would divide by zero, so the purchase
            // cost is used directly.
            decimal finalPurcharePrice = TotalActualInventory == 0 ? request.buyCost : (TotalPurcharsePriceInStock+ TotalBuyCostPrice) / TotalActualInventory;


            // The product is changed in memory here, but it is staged and committed only after the
            // inventory transaction succeeds.
            product.ActualInventary = TotalActualInventory;
            product.PurcharsePrice = finalPurcharePrice;
            product.Price = request.priceSale;

            // The transaction is recorded as a credit, with the quantity in the fourth argument
            // and 0 in the fifth. It uses the purchase cost, not the averaged cost.
            InventoryTransaccionDTO transaccion = new InventoryTransaccionDTO(request.productId, request.buyCost,InventaryTypes.CreditType,request.quantity,0,InventoryTransaccions.Buy,request.description) ;

            bool resultTracsacion = await _inventoryService.CreateInventoryTransaccion(transaccion,false);
            if (!resultTracsacion)
            {
                return new Response
                {
                    Message = "No se pudo crear la Transaccion"
                };
            }

            _unitOfWork.Repository<Products>().UpdateEntity(product);

            int result = await _unitOfWork.Complete();

            if (result <= 0)
            {
                return new Response
                {
                    Message = "No se pudo crear la transaccion"
                };
            }

            return new Response
            {
                Data = "Se creo de forma correcta"
            };
        }
        /// <summary>
        /// Adds stock without touching the purchase or sale price. The transaction is written
        /// first, and the product update is staged and committed only after it succeeds.
        /// </summary>
        private async Task<Response> CreateAdjustmentAddTransaccion(ProductTransaccion request, Products product)
        {
            InventoryTransaccionDTO transaccion = new InventoryTransaccionDTO(request.productId, request.buyCost, InventaryTypes.CreditType, request.quantity, 0, InventoryTransaccions.AdjustmentAdd, request.description);

            bool resultTracsacion = await _inventoryService.CreateInventoryTransaccion(transaccion,false);
            if (!resultTracsacion)
            {
                return new Response
                {
                    Message = "No se pudo crear la Transaccion"
                };
            }

            product.ActualInventary = product.ActualInventary + request.quantity;

            _unitOfWork.Repository<Products>().UpdateEntity(product);

            int result = await _unitOfWork.Complete();

            if (result <= 0)
            {
                return new Response
                {
                    Message = "No se pudo crear la transaccion"
                };
            }

            return new Response
            {
                Data = "Se creo de forma correcta"
            };
        }

        /// <summary>
        /// A reduction larger than the stock is refused: with 5 in stock, 5 is allowed and leaves
        /// 0, while 6 is rejected. The debit puts the quantity in the fifth argument and 0 in the
        /// fourth, the reverse of the credit calls.
        /// </summary>
        private async Task<Response> CreateAdjustmentReduceTransaccion(ProductTransaccion request, Products product)
        {
            if (request.quantity > product.ActualInventary)
            {
                return new Response
                {
                    Message = $"El producto {product.Name} solo cuenta con {product.ActualInventary} unidades en Stock"
                };
            }

            InventoryTransaccionDTO transaccion = new InventoryTransaccionDTO(request.productId, request.buyCost, InventaryTypes.DebitType, 0,request.quantity, InventoryTransaccions.AdjustmentReduce, request.description);

            bool resultTracsacion = await _inventoryService.CreateInventoryTransaccion(transaccion, false);
            if (!resultTracsacion)
            {
                return new Response
                {
                    Message = "No se pudo crear la Transaccion"
                };
            }

            product.ActualInventary = product.ActualInventary - request.quantity;

            _unitOfWork.Repository<Products>().UpdateEntity(product);

            int result = await _unitOfWork.Complete();

            if (result <= 0)
            {
                return new Response
                {
                    Message = "No se pudo crear la transaccion"
                };
            }

            return new Response
            {
                Data = "Se creo de forma correcta"
            };
        }
        #endregion

        /// <summary>
        /// Sends one fixed edit request to the URL configured under OpenAI:EditsUrl, with the key
        /// from OpenAI:ApiKey as a bearer token. The reply body is read, but the returned Response
        /// carries only the constant message "Fin".
        /// </summary>
        public async Task<Response> TestAudio()
        {
            var token = _configuration["OpenAI:ApiKey"];

            // A new HttpClient is created and disposed for each call, so the Authorization header
            // added to its defaults applies to this request only.
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
 
            var requestData = new
            {
                model = "text-davinci-edit-001",
                input = "arroz 4 10 jabon 5 10 manteca 3 4 chile 2 4",
                instruction = "El texto en comillas tiene Producto,Cantidad,Precio devuelvelo en una estructura json"
            };

            using var request = new HttpRequestMessage(HttpMethod.Post, _configuration["OpenAI:EditsUrl"]);
            // Newtonsoft.Json serializes the anonymous object into a UTF-8 application/json body.
            request.Content = new StringContent(JsonConvert.SerializeObject(requestData), System.Text.Encoding.UTF8, "application/json");

            using HttpResponseMessage response = await client.SendAsync(request);
            var message = await response.Content.ReadAsStringAsync();


            return new Response
            {
                Message = "Fin"
            };
        }
        #region Discounts

        /// <summary>
        /// Lists the discounts of the caller's warehouse that are in effect today. WareHouseId 0 is
        /// taken as missing permission data and rejected before any query.
        /// </summary>
        public async Task<Response> GetDiscountsByWarehouse(string UserId)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(UserId);
            if (userPermisions.WareHouseId == 0)
            {
                return new Response
                {
                    Message = "No se pudo encontrar informacion de su empresa"
                };
            }


            GetAllDiscountByWareHouse spec = new GetAllDiscountByWareHouse(userPermisions.WareHouseId);

            IReadOnlyList<Discount> discounts = await _unitOfWork.Repository<Discount>().GetAllWithSpec(spec);

            if (discounts == null)
            {
                return new Response
                {
                    Message = "No se encontraron descuentos activos"
                };
            }

            List<DiscountDTO> discountResult = new List<DiscountDTO>();

            foreach(var discount in discounts)
            {

                // Date checks compare calendar days. A discount that ended yesterday or starts
                // tomorrow is skipped, while one whose FinalDate falls on today is still listed.
                if (discount.HasDateRestriccion == true)
                {
                    if(discount.FinalDate < DateTime.Now.Date)
                    {
                        continue;
                    }

                    if (discount.InitialDate > DateTime.Now.Date)
                    {
                        continue;
                    }
                }

                // Quantity-limited discounts drop out once ActualQuantity reaches MaxQuantities,
                // for example 10 of 10.
                if(discount.HasQuantityRestriccion == true)
                {
                    if(discount.MaxQuantities <= discount.ActualQuantity)
                    {
                        continue;
                    }
                }

                discountResult.Add(new DiscountDTO
                {
                    Name = discount.Name,
                    ProductName = discount.IsGlobalDiscount == false ? discount.Product.Name : "Todos",
                    HasQuantityRestriction = discount.HasQuantityRestriccion,
                    HasDateRestriction = discount.HasDateRestriccion,
                    MaxQuantities = discount.MaxQuantities,
                    Total = discount.DiscountAssigned,
                    FinalDate = discount.FinalDate.Date,
                    InitialDate = discount.InitialDate.Date,
                    Id = discount.Id,
                    isGlobalDiscount = discount.IsGlobalDiscount
                });
            }


            return new Response
            {
                Data = discountResult
            };
        }
        /// <summary>
        /// Creates either one global discount for the warehouse or one discount per listed product,
        /// and only super-admin/admin roles may do so. For per-product discounts, the ProductId
        /// string is parsed and de-duplicated before VerifyDiscount runs, so an empty product list
        /// is reported first.
        /// </summary>
        public async Task<Response> AddNewDiscount(DiscountDTO discount)
        {
            UserPermisionDetail userPermisions = _comomService.GetUserPermisionDetail(discount.UserId);

            Response userResult = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisions.Role);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            // A null ProductId becomes an empty list. Each comma-separated entry may carry a "--"
            // suffix, which is cut off. Example: "12--A,15--B,12" becomes "12", "15", "12", and
            // after Distinct "12" and "15".
            List<string> ProductIds = discount.ProductId?.Split(',').ToList() ?? new List<string>();

            List<string> ProductIdsToAdd = new List<string>();

            if (discount.isGlobalDiscount == false)
            {

                for (int i = 0; i < ProductIds.Count; i++)
                {
                    int index = ProductIds[i].IndexOf("--");

                    if (index != -1)
                    {
                        // Obtiene el texto antes de "--" y lo asigna de nuevo al mismo índice
                        ProductIds[i] = ProductIds[i].Substring(0, index);
                    }
                }

                ProductIdsToAdd = ProductIds.Distinct().ToList();

                if (!ProductIdsToAdd.Any())
                {
                    return new Response
                    {
                        Message = "No hay productos para guardar"
                    };
                }
            }

            Response discountResult = _productDomain.VerifyDiscount(discount);

            if (!string.IsNullOrEmpty(discountResult.Message))
            {
                return discountResult;
            }

            // A global discount ignores the product list. It is stored against
            // Common.Configuration.DefaultProduct with ActualQuantity 0.
            if(discount.isGlobalDiscount == true)
            {
                Discount newDiscount = new Discount(discount.Name,userPermisions.WareHouseId,Common.Configuration.DefaultProduct,discount.InitialDate,discount.FinalDate,discount.MaxQuantities,
                    0,discount.HasQuantityRestriction,discount.HasDateRestriction,discount.Total,discount.isGlobalDiscount);

                _unitOfWork.Repository<Discount>().AddEntity(newDiscount);

            }
            else
            {
                foreach (var item in ProductIdsToAdd)
                {
                    // Each id must be an integer string for Convert.ToInt32. If
                    // GetDiscountByProductId finds an existing discount for the product in this
                    // warehouse, nothing is staged for that product and no error is raised.
                    GetDiscountByProductId spec = new GetDiscountByProductId(userPermisions.WareHouseId, Convert.ToInt32(item));
                    Discount findDiscount = await _unitOfWork.Repository<Discount>().GetByIdWithSpec(spec);

                    if (findDiscount == null)
                    {
                        Discount newDiscount = new Discount(discount.Name, userPermisions.WareHouseId, Convert.ToInt32(item), discount.InitialDate, discount.FinalDate, discount.MaxQuantities,
                            0, discount.HasQuantityRestriction, discount.HasDateRestriction, discount.Total, discount.isGlobalDiscount);

                        _unitOfWork.Repository<Discount>().AddEntity(newDiscount);
                    }
                }

            }
            

           

            // One Complete commits every staged discount. The failure message below also covers
            // the case where every listed product already had a discount.
            int result = await _unitOfWork.Complete();

            if (result > 0)
            {
                return new Response
                {
                    Message = "",
                    Data = "Exito al guardar los datos"
                };
            }


            return new Response
            {
                Message = "Error grave al tratar de guardar los datos o esta tratando de guardar un descuento que ya existe para un producto"
            };
        }

        /// <summary>
        /// Soft-deletes a discount. The admin role is required, the lookup through GetDiscountById
        /// is limited to the caller's warehouse, and IsActive is set to false instead of removing
        /// the row.
        /// </summary>
        public async Task<Response> DeleteDiscount(string userId, int Id)
        {
            UserPermisionDetail userPermisions = _comomService.GetUserPermisionDetail(userId);

            Response userResult = _comomService.VerifyIfUserHasThisAccess(_comomService.GetSuperAdminAndAdminRole(), userPermisions.Role);

            if (!string.IsNullOrEmpty(userResult.Message))
            {
                return userResult;
            }

            GetDiscountById find = new GetDiscountById(userPermisions.WareHouseId, Id);

            Discount discount = await _unitOfWork.Repository<Discount>().GetByIdWithSpec(find);

            if (discount == null)
            {
                return new Response { Message = "No se pudo encontrar el descuento para eliminar" };
            }

            discount.IsActive = false;

            _unitOfWork.Repository<Discount>().UpdateEntity(discount);

            int result = await _unitOfWork.Complete();

            if (result > 0)
            {
                return new Response
                {
                    Data = "Se guardo de forma correcta"
                };
            }

            return new Response { Message = "Error al tratar de eliminar el descuento" };
        }
        #endregion


        /// <summary>
        /// Produces label-printing JSON for one product, which must be an active product of the
        /// caller's enterprise. If the warehouse lacks HasEtiquetaAvailable, a notice is returned
        /// in Data. The JSON itself comes back in Message, not Data.
        /// </summary>
        public async Task<Response> PrintProductInformation(ProductDTO request)
        {
            UserPermisionDetail userPermisions = GetUserPermisionDetail(request.userIdentifiquer);

         

            

            Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(request.Id);

            if (product != null && !ProductBelongsToEnterprise(product, userPermisions.EnterpriseId))
            {
                product = null;
            }

            Response productResult = _productDomain.VerifyProductIsNotNull(product);

            if (!string.IsNullOrEmpty(productResult.Message))
            {
                return productResult;
            }

            WareHouse warehouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisions.WareHouseId);

            if(warehouse.HasEtiquetaAvailable == false)
            {
                return new Response
                {
                    Data = "No tiene configurado imprimir etiquetas"
                };
            }

            // The label data uses the code, the price as text, the name, the warehouse's label
            // printer, request.printQuantity and the warehouse width and height. decimal.ToString
            // follows the current culture, so the decimal separator depends on the server's
            // culture.
            BarcodeWriterOwn data = new BarcodeWriterOwn(product.Code, product.Price.ToString(), product.Name, warehouse.EtiquetaPrinter,request.printQuantity,warehouse.Width,warehouse.Height);

            InvoiceResponseDTO preparation = new InvoiceResponseDTO();

            // GenerateJsonInformation gets an empty InvoiceResponseDTO together with the warehouse
            // and the label data, and its string result is returned as is.
            string dteJson = _invoiceService.GenerateJsonInformation(preparation, warehouse, false, false, true, data);

            return new Response
            {
                Message = dteJson
            };

        }

        /// <summary>
        /// Returns the whole product entity after the same enterprise and active filter used by the
        /// other by-id loads. An unknown or filtered-out id gets the VerifyProductIsNotNull
        /// message.
        /// </summary>
        public async Task<Response> GetProductInformationToPrint(string userId, int id)
        {
            Products product = await _unitOfWork.Repository<Products>().GetByIdAsync(id);

            if (product != null && !ProductBelongsToEnterprise(product, GetUserPermisionDetail(userId).EnterpriseId))
            {
                product = null;
            }


            Response productResult = _productDomain.VerifyProductIsNotNull(product);

            if (!string.IsNullOrEmpty(productResult.Message))
            {
                return productResult;
            }

                return new Response
                {
                    Data = product
                };

        }
    }
}
