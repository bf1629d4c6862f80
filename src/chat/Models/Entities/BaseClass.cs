/*
 * Shared entity base with integer key Id, name, description and an active flag.
 */
using System.ComponentModel.DataAnnotations;

namespace chat.Models.Entities
{
    public class BaseClass
    {
        [Key]
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }
    }
}
