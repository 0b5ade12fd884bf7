/*
 * Keeps up to maxMovies movies in a fixed array of slots filled from index 0, where the first null
 * marks the end, and mirrors them to an XML file at the configured path. The constructor allocates
 * an empty array, then replaces it with the file's contents if the file exists. AddMovies changes
 * only memory until SaveStore is called, while ClearAll saves by itself. ConvertToCSV reads the
 * XML file, so it shows only what was last saved. Count, Search and SearchByYear rely on the
 * filled slots having no gaps.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using MovieLayeredApp.Model;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace MovieLayeredApp.Service
{
    [Serializable]
    public class MovieService
    {
        /// <summary>
        /// Read per instance from app settings and used for the load and for every save.
        /// </summary>
        string filepath = ConfigurationManager.AppSettings["path"];
        /// <summary>
        /// Returned directly by Get, so callers see later changes.
        /// </summary>
        Movie[] movies ;
        public static int maxMovies = int.Parse(ConfigurationManager.AppSettings["maxMovies"]);

        public MovieService() 
        {
            movies = new Movie[maxMovies];
            PopulateStore();
        }

        // when application starts
        private void PopulateStore()
        {
            // With no file the newly allocated empty array stays; otherwise the deserialized array
            // replaces it.
            if (File.Exists(filepath))
            {
                var serializer = new XmlSerializer(typeof(Movie[]));
                TextReader reader = new StreamReader(filepath);
                movies = (Movie[])serializer.Deserialize(reader);
                reader.Close();
            }
        }

        public void AddMovies(string name , string genre,int year)
        {
            // Creates the file from the current array when it is absent, so the add below also
            // runs on first use.
            if (!File.Exists(filepath))
                SaveStore();
            if (File.Exists(filepath))
            {
                // Fills the first empty slot; when every slot is taken the loop ends without
                // adding anything.
                for (int i = 0; i < maxMovies; i++)
                {
                    if (movies[i] == null)
                    {
                        // Name and genre are stored upper-cased, and Search upper-cases its input
                        // to match.
                        movies[i] = new Movie(name.ToUpper(), genre.ToUpper(), year);
                        break;
                    }
                }

                // Reports a full store right after the last slot is filled, and again on each
                // later attempt.
                if ( Count() == maxMovies)
                {
                    Console.WriteLine("Store is Full");
                }

            }

        }

        public Movie[] Get()
        {  
            return movies;
        }

        public void SaveStore()
        {
            var serializer = new XmlSerializer(typeof(Movie[]));
            // StreamWriter overwrites the file, so the saved store matches the whole current
            // array, empty slots included.
            TextWriter writer = new StreamWriter(filepath);
            serializer.Serialize(writer, movies);
            writer.Close();
        }

        public void ClearAll()
        {
            for (int i = 0; i < movies.Length; i++)
            {
                // Nulls every slot but keeps the array length, so later adds start again at index
                // 0.
                movies[i] = null;
            }

            SaveStore();
        }

        public void Search( String input )
        {
            // Scans only the filled prefix that Count reports; for example, input "dra" becomes
            // "DRA" and matches the genre DRAMA as a substring.
            for (int i = 0; i < this.Count(); i++)
            {
                if (movies[i].Name.Contains(input.ToUpper()) || movies[i].Genre.Contains(input.ToUpper()))
                {
                    Console.WriteLine(movies[i].Name);
                }
            }
        }

        public void SearchByYear( int yearInput )
        {
            for (int i = 0; i < this.Count(); i++)
            {
                if (movies[i].Year == yearInput)
                {
                    Console.WriteLine(movies[i].Name);
                }
            }
        }

        public void ConvertToCSV()
        {
            StringBuilder sb = new StringBuilder();

            // Builds one "Name , Genre , Year" line per Movie element in the saved XML, so
            // additions that were never saved are left out.
            XDocument.Load(filepath).Descendants("Movie")
                                    .ToList()
                                    .ForEach(element => sb.Append(element.Element("Name").Value
                                                            + " , " +  element.Element("Genre").Value 
                                                            + " , " +  element.Element("Year").Value + "\r\n"));

            // Writes movie.csv in the current working directory, replacing any earlier export;
            // WriteLine adds one more line break after the last row.
            StreamWriter write = new StreamWriter("movie.csv");
            write.WriteLine(sb.ToString());
            write.Close();
        }

        public int Count()
        {
            // Counts slots up to the first null: slots [A, B, null, ...] give 2, and an empty or
            // zero-length array gives 0.
            int count = 0;

            for( int i=0; i < movies.Length; i++ )
            {
                if (movies[i] == null)
                {
                    break;
                }
                count = i + 1;
            }

            return count;
        }
    }
}
