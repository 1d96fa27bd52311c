// The console start: loads the scene, then reads one command a line and prints the screen after
// each, until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Console.WriteLine(Scene.View());
        string line;
        while (Engine.running && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                Scene.Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e is ArgumentException ? e.Message : Scene.Commands);
            }
            if (Engine.running)
            {
                Console.WriteLine(Scene.View());
            }
        }
    }
}
