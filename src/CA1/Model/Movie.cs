/*
 * Holds one movie's name, genre and year as read-write properties; the parameterless constructor
 * and public setters let XmlSerializer rebuild Movie objects from the saved store.
 */
namespace MovieLayeredApp.Model
{
    public class Movie
    {
        private string _name;
        private string _genre;
        private int _year;

        public Movie() { }
        
        /// <summary>
        /// Stores the values as given; MovieService upper-cases name and genre before calling this.
        /// </summary>
        public Movie( string name , string genre , int year )
        {
            _name = name;
            _genre = genre;
            _year = year;
        }
        
        public string Name
        {
            get{ return _name; }
            set{ _name = value; }
        }

        public string Genre
        {
            get{ return _genre; }
            set{ _genre = value; }
        }

        public int Year
        {
            get { return _year;}
            set { _year = value;}
        }
    }
}
