/*
 * Plain record of a user, held in public fields rather than properties.
 */
namespace LansaTra.WW.Models
{
    public class User
    {
        public string id;
        public string name;
        public string email;
        public bool active;
        public string language;
    }
}
