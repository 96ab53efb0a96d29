// The start: opens the game scene and runs the player loop for the game seconds given on the
// command line, printing the HUD counters and the unit and enemy counts once a game second.
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        int seconds = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Host.LogToConsole = false;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.HomeScene);
        Host.Step();
        for (int second = 0; second <= seconds && !Host.QuitRequested; second++)
        {
            var units = UnityEngine.Object.FindObjectOfType<UnitManager>();
            Console.WriteLine($"t={second,3}s  wood {Counter("WoodCounter")}  food {Counter("FoodCounter")}  stone {Counter("StoneCounter")}  power {Counter("PowerCounter")}  units {units.Units.Count}  enemies {units.Enemies.Count}");
            Host.Run(1);
        }
    }

    static string Counter(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;
}
