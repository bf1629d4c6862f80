/*
 * Single-action contract whose GetProducts returns void, so any result stays inside the
 * implementation.
 */
using chat.Models;
using chat.Models.Entities;
using chat.Models.Repositories;
using Microsoft.Extensions.Configuration;

namespace chat.Features
{
    public interface IGetProducts
    {
        public void GetProducts();
    }
}
