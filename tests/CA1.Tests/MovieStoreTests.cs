/*
 * Each test runs the built console program as a separate process in its own temporary folder,
 * types menu choices into standard input as one string and checks the printed text and the files
 * left behind. The constructor seeds the folder with the shipped store file, and Dispose deletes
 * the folder. Each Run starts a fresh process, so a later Run sees whatever the earlier one saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Starts the built movie store in a temporary folder holding a copy of the shipped store,
// types menu input on its standard input and reads what it prints.
public class MovieStoreTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("moviestore").FullName;

    public MovieStoreTests()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "MovieStore.xml"), Path.Combine(_dir, "MovieStore.xml"));
    }

    public void Dispose() => Directory.Delete(_dir, true);

    private string Run(string input)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CA1.dll"))
        {
            WorkingDirectory = _dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(info)!;
        process.StandardInput.Write(input);
        // Closing input gives the program end of input once the typed choices run out.
        process.StandardInput.Close();
        // Output is read in the background before waiting, so a full output pipe cannot stall the
        // program until the 20-second limit.
        var output = process.StandardOutput.ReadToEndAsync();
        if (!process.WaitForExit(20000))
        {
            // Killing the whole process tree keeps a hung program from outliving the test.
            process.Kill(true);
            throw new TimeoutException("the menu did not exit");
        }
        return output.Result;
    }

    [Fact]
    public void AddedMoviesAreKeptInUpperCaseAndFoundBySearch()
    {
        File.Delete(Path.Combine(_dir, "MovieStore.xml")); // first run: the store file is made on the first add
        // The first add gives "soon" as the year and is rejected, so only AVATAR and HEAT are
        // stored.
        string first = Run("2\nBad\nyear\nsoon\n2\nAvatar\nSci-fi\n2009\n2\nHeat\ncrime\n1995\n1\n6\n");
        Assert.Contains("Year : Invalid input", first);
        Assert.StartsWith("0 movies present in store", first);
        Assert.Contains("Movie 1: AVATAR SCI-FI 2009\nMovie 2: HEAT CRIME 1995\n", first);

        // Searching for "sci" finds AVATAR through its genre, and searching for "1995" finds HEAT
        // through its year.
        string second = Run("1\n4\nsci\n4\n1995\n6\n");
        Assert.StartsWith("2 movies present in store", second);
        Assert.Contains("Movie 1: AVATAR SCI-FI 2009\nMovie 2: HEAT CRIME 1995\n", second);
        Assert.Contains("search :AVATAR\n\nMENU", second);
        Assert.Contains("search :HEAT\n\nMENU", second);
    }

    [Fact]
    public void ClearEmptiesTheStore()
    {
        string output = Run("2\nAvatar\nSci-fi\n2009\n3\n1\n6\n");
        Assert.Contains("MovieStore Cleared\n\nMENU", output);
        Assert.DoesNotContain("Movie 1:", output.Substring(output.IndexOf("Cleared")));
        // A fresh run still reports zero movies, so the clear was saved to the file.
        Assert.StartsWith("0 movies present in store", Run("6\n"));
    }

    [Fact]
    public void ConvertWaitsForAFullStoreThenWritesTheCsv()
    {
        string notFull = Run("x\n5\n"); // ends at the end of input, without 6
        Assert.Contains("Invalid input", notFull);
        Assert.Contains("Add 5 more movies to convert it into CSV", notFull);
        Assert.False(File.Exists(Path.Combine(_dir, "movie.csv")));

        // Five adds fill the store, and the sixth fails at the year prompt. Then 5 converts, 9 is
        // rejected and 6 exits.
        string output = Run("2\na\nb\n1\n2\nc\nd\n2\n2\ne\nf\n3\n2\ng\nh\n4\n2\ni\nj\n5\n2\nk\nl\n6\n5\n9\n6\n");
        Assert.Contains("Year : Store is Full", output);
        Assert.Contains("Converted", output);
        Assert.Contains("Invalid input", output);
        Assert.Equal("A , B , 1\r\nC , D , 2\r\nE , F , 3\r\nG , H , 4\r\nI , J , 5\r\n" + Environment.NewLine,
                     File.ReadAllText(Path.Combine(_dir, "movie.csv")));
    }
}
