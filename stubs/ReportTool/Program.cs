// Stand-in for the two outside report tools (the report maker and the graph report maker): it
// prints the arguments it was started with and whether the files they name exist.
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine(AppDomain.CurrentDomain.FriendlyName);
        foreach (string argument in args)
        {
            Console.WriteLine(argument + (File.Exists(argument) ? " (exists)" : " (no such file)"));
        }
        Console.ReadLine();
    }
}
