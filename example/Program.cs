// The start: loads "MainMenu", then runs each typed line as Unity would (see Scenes.Run) and prints
// the screen, until the input ends or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Setup();
SceneManager.LoadScene("MainMenu");
PlayerLoop.Frame(0);
Console.WriteLine(Scenes.Screen());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
	Scenes.Run(line);
	if (!quit) Console.WriteLine(Scenes.Screen());
}
