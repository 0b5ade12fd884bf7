/*
 * Runs a console menu over a MovieService, whose constructor loads any saved store, and reads a
 * numeric choice each round until option 6 or end of input. The options display the filled slots,
 * add a movie and save at once, clear and save, search by year or by text, and export to CSV.
 * Export is allowed only when the store holds exactly maxMovies entries. This class reads
 * maxMovies from app settings separately from the service, and the export check compares its copy
 * with the service's count.
 */
using System;
using System.Configuration;
using MovieLayeredApp.Service;
using MovieLayeredApp.Model;


namespace MovieLayeredApp 
{
    class Program
    {
        /// <summary>
        /// Parsed from the maxMovies app setting; a missing or non-numeric value makes this
        /// initialization throw.
        /// </summary>
        public static int maxMovies = int.Parse(ConfigurationManager.AppSettings["maxMovies"]);

        static void Main(string[] args)
        {
            MovieService movieService = new MovieService();          
            // Loop flag that only option 6 clears.
            bool choice = true;

            Console.WriteLine(movieService.Count() + " movies present in store");

            while ( choice )
            {
                Console.WriteLine("\nMENU ( 1: Display Movies , 2: Add Movies , 3: Clear Movies  , 4: Search , 5: ConvertToCSV , 6: Exit ) : ");
                String menuInput = Console.ReadLine();
                // ReadLine returns null at end of input, such as a closed stdin, so the loop ends
                // instead of repeating the menu forever.
                if (menuInput == null)
                    break;
                // The TryParse result is ignored: for non-numeric text userChoice stays 0, which
                // falls to the default case.
                int.TryParse(menuInput, out int userChoice);

                switch (userChoice)
                {
                    case 1:
                        {
                            // Get hands back the service's own array, sized to hold maxMovies,
                            // with null slots after the last movie.
                            Movie[] movies = movieService.Get();
                            for (int i = 0; i < movies.Length; i++)
                            {
                                // Movies fill slots from index 0 without gaps, so the first null
                                // marks the end of the list.
                                if (movies[i] == null)
                                    break;
                                // Numbering is 1-based, so index 0 prints as Movie 1.
                                Console.WriteLine("Movie " + (i + 1) + ": " + movies[i].Name + " " + movies[i].Genre + " " + movies[i].Year);
                            }

                            break;
                    }


                    case 2:
                        {                            
                            Console.Write("Movie Name :");
                            String name = Console.ReadLine();
                            Console.Write("Genre : ");
                            String genre = Console.ReadLine();
                            Console.Write("Year : ");
                            // A non-numeric year stops the add before anything is stored or saved.
                            if (!int.TryParse(Console.ReadLine(), out int year))
                            {
                                Console.WriteLine("Invalid input");
                                break;
                            }
                            // When the store is full, AddMovies adds nothing, and SaveStore then
                            // rewrites the file with the unchanged array.
                            movieService.AddMovies(name, genre, year);
                            movieService.SaveStore();
                            break;
                        }

                    case 3:
                        {
                            movieService.ClearAll();
                            Console.WriteLine("MovieStore Cleared");
                            break;
                        }
                    case 4:
                        {
                            Console.Write("Enter Movie ( name / genre / year ) you want to search :");
                            String searchInput = Console.ReadLine();
                            int searchyearInput ;
                            // Input that parses as an integer, such as 1999, is treated as a year.
                            // Other text goes to the name and genre search, and an empty line
                            // matches every movie because Contains("") is true.
                            if( int.TryParse (searchInput,out searchyearInput))
                                movieService.SearchByYear(searchyearInput);
                            else
                                movieService.Search(searchInput);
                            break;
                        }
                    case 5:
                        {
                            // Export needs a completely full store: with maxMovies 5 and 3 movies
                            // this prints "Add 2 more movies" instead.
                            if (movieService.Count() == maxMovies)
                            {
                                // ConvertToCSV reads the saved XML file, not the array, which is
                                // current here because every add and clear saves.
                                movieService.ConvertToCSV();
                                Console.WriteLine("Converted");
                            }
                            else
                                Console.WriteLine("Add " + (maxMovies - movieService.Count()) + " more movies to convert it into CSV ");
                            break;
                        }

                    case 6:
                        {
                            choice = false;
                            break;
                        }

                    default:
                        Console.WriteLine("Invalid input");
                        break;
                }                
            }
        }


    }
}
