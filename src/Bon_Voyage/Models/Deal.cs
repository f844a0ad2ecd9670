/*
 * Holds one deal row, keyed by its name, with every other column kept as text.
 */
using System.ComponentModel.DataAnnotations;

namespace Bon_Voyage.Models
{
    public class Deal
    {
        [Key]
        public string name { get; set; }
        public string country { get; set; }
        public string duration { get; set; }
        public string price { get; set; }
    }
}
