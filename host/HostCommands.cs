// The console host: it does the engine's part for the game's scripts. It loads scenes through SceneTable,
// runs the frame loop of the engine stand-in, feeds input and prints what is on screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class HostCommands
{
	// Loads the first scene and runs its first second, as the game starts on a phone.
	public static string Start()
	{
		Engine.Reset();
		SceneTable.Register();
		SceneManager.LoadScene("SceneMainMenu");
		Engine.RunSeconds(1.0f);
		return Engine.ScreenText();
	}

	// Carries out one command line and returns the screen after one simulated second.
	public static string Run(string line)
	{
		// Passing null separators splits on whitespace, and the limit of four keeps the rest of
		// the line in the fourth word, so "click Panel SetName Big Castle" gives click, Panel,
		// SetName and "Big Castle".
		string[] words = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return "";
		}
		string message = "";
		KeyCode key;
		float x, y;
		// Usage errors, images, quit and unknown words return at once without advancing time;
		// every other branch falls through to the one-second run below.
		switch (words[0])
		{
		case "click":
			message = Click(words);
			break;
		case "key":
			// Names match without regard to case, so "key escape" finds KeyCode.Escape;
			// Enum.TryParse also accepts a plain number.
			if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
			{
				return "usage: key NAME (a KeyCode)\n";
			}
			Engine.KeyDown(key);
			break;
		case "touch":
			if (words.Length < 3 || !Number(words[1], out x) || !Number(words[2], out y))
			{
				return "usage: touch X Y\n";
			}
			Engine.Touch(x, y);
			break;
		case "wait":
			if (words.Length < 2 || !Number(words[1], out x))
			{
				return "usage: wait SECONDS\n";
			}
			Engine.RunSeconds(x);
			break;
		case "images":
			return Images();
		// Program's read loop checks Engine.QuitRequested before it reads the next line.
		case "quit":
			Application.Quit();
			return "";
		default:
			return "unknown command: " + words[0] + "\n";
		}
		// The second runs after the input, so the printed screen already shows what the scripts
		// did with it.
		Engine.RunSeconds(1.0f);
		return message + Engine.ScreenText();
	}

	static bool Number(string word, out float value)
	{
		// The invariant culture makes "0.5" parse the same on any machine locale;
		// NumberStyles.Float allows a sign, a decimal point and an exponent.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>
	/// With two words it presses the object's Button; with three or four it calls a public method
	/// named by the third word that takes no parameters, or one parameter when a fourth word is
	/// given.
	/// </summary>
	static string Click(string[] words)
	{
		if (words.Length < 2)
		{
			return "usage: click NAME [METHOD [ARG]]\n";
		}
		GameObject target = Engine.FindActive(words[1]);
		if (target == null)
		{
			return "no active object named " + words[1] + "\n";
		}
		if (words.Length == 2)
		{
			Button button = target.GetComponent<Button>();
			button.onClick.Invoke();
			return "";
		}
		foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
		{
			// Components are searched in GetComponents order, and the first component with a
			// method of that name and parameter count is the one called.
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == (words.Length > 3 ? 1 : 0));
			if (method == null)
			{
				continue;
			}
			object[] arguments = new object[0];
			if (words.Length > 3)
			{
				Type type = method.GetParameters()[0].ParameterType;
				try
				{
					// Enum parameters parse by name without regard to case, and other types go
					// through Convert.ChangeType, so "3" gives an int 3 and "1.5" a float 1.5.
					arguments = new object[] { type.IsEnum ? Enum.Parse(type, words[3], true) : Convert.ChangeType(words[3], type, CultureInfo.InvariantCulture) };
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
				{
					return "bad argument " + words[3] + " for " + words[2] + "\n";
				}
			}
			// An exception thrown inside the called method reaches the caller wrapped by
			// reflection and is not caught here.
			method.Invoke(component, arguments);
			return "";
		}
		return "no public method " + words[2] + " on " + words[1] + "\n";
	}

	/// <summary>
	/// Lists one "object: sprite" line for each enabled Image on an active object, with "(none)"
	/// when no sprite is set.
	/// </summary>
	static string Images()
	{
		StringBuilder builder = new StringBuilder();
		foreach (GameObject each in Engine.AllObjects())
		{
			if (!each.activeInHierarchy)
			{
				continue;
			}
			foreach (Image image in each.GetComponents<Image>())
			{
				if (!image.enabled)
				{
					continue;
				}
				builder.Append(each.name + ": " + (image.sprite == null ? "(none)" : image.sprite.name) + "\n");
			}
		}
		return builder.ToString();
	}
}
