using System;
using UnityEngine;

/// <summary>
/// The game's start: builds the scene, then runs the commands read from standard input until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Host.Execute(line);
        }
    }
}
