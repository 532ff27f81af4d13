/*
 * The start: does Unity's part for the game's scripts. It builds the scene, then plays the commands
 * read from standard input, one a line, until the input ends. The arguments are the URLs of the
 * icons that More_Games downloads.
 */
using System;

Scene.Load(args);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        Player.Run(line);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
    {
        Console.WriteLine("can't read the command: " + line);
    }
}
