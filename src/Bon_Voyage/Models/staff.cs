/*
 * Holds one staff account row keyed by username, with the password, security question and answer
 * stored beside it as text.
 */
using System.ComponentModel.DataAnnotations;

namespace Bon_Voyage.Models
{
    public class staff
    {
        [Key]
        public string username { get; set; }
        public string password { get; set; }
        public string city { get; set; }
        public string phone { get; set; }
        public string question { get; set; }
        public string answer { get; set; }
    }
}
