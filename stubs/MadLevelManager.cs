// Stand-in for the MadLevelManager asset: the game's ordered level list, which the game setup
// gives it, and loading by name or next of a type through SceneManager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type { Other, Level }

		public class Entry
		{
			public string name, sceneName, arguments;
			public Type type;
			public Entry(string name, Type type, string sceneName, string arguments)
			{
				this.name = name; this.type = type; this.sceneName = sceneName; this.arguments = arguments;
			}
		}

		public static readonly List<Entry> levels = new List<Entry>();
		public static string currentLevelName, arguments;

		static IEnumerable<Entry> After(Type type) =>
			levels.Skip(levels.FindIndex(l => l.name == currentLevelName) + 1).Where(l => l.type == type);

		public static bool HasNext(Type type) => After(type).Any();
		public static void LoadNext(Type type) => LoadLevelByName(After(type).First().name);

		public static void LoadLevelByName(string levelName)
		{
			var level = levels.Find(l => l.name == levelName);
			currentLevelName = level.name;
			arguments = level.arguments;
			SceneManager.LoadScene(level.sceneName);
		}
	}

	public static class MadLevelProfile
	{
		public static void SetCompleted(string levelName, bool completed) => PlayerPrefs.SetInt(levelName + "_completed", completed ? 1 : 0);
		public static bool IsCompleted(string levelName) => PlayerPrefs.GetInt(levelName + "_completed") == 1;
	}
}
