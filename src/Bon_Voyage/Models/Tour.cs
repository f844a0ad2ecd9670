/*
 * Holds one booked tour. Id is the key by Entity Framework's naming convention, since no [Key]
 * attribute is set; every other column, counts and price included, is stored as text.
 */
namespace Bon_Voyage.Models
{
    public class Tour
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string passport { get; set; }
        public string phone { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string destination { get; set; }
        public string level { get; set; }
        public string adults { get; set; }
        public string duration { get; set; }
        public string departure { get; set; }
        public string guide { get; set; }
        public string price { get; set; }
    }
}
