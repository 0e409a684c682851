using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Loads TitleScene, then reads typed commands, one a line (# starts a
/// comment):
///   Target.method [arg]  calls a public method of the scripts, as a tap on the button wired to it;
///                        Target is an object's name or a component's type
///   wait S               runs S more simulated seconds
///   look Name            prints one object's state
/// After each command it runs frames until nothing is pending (at most 60 simulated seconds) and
/// prints the screen: the scene's name and each text that a user would see.
/// </summary>
public static class Program
{
	const float MAX_SECONDS = 60f;

	public static int Main(string[] args)
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		Engine.output = Console.Out;
		Scenes.register();
		SceneManager.LoadScene("TitleScene");
		runUntilIdle();
		printScreen();

		TextReader input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
		string line;
		while ((line = input.ReadLine()) != null)
		{
			execute(line);
		}
		return 0;
	}

	static void execute(string line)
	{
		int comment = line.IndexOf('#');
		if (comment >= 0) line = line.Substring(0, comment);
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;

		Console.WriteLine("> " + string.Join(" ", words));
		if (words[0] == "look" && words.Length == 2)
		{
			look(words[1]);
			return;
		}
		if (words[0] == "wait" && words.Length == 2)
		{
			float end = Engine.time + float.Parse(words[1], CultureInfo.InvariantCulture);
			while (Engine.time < end - 0.0001f) runFrame();
		}
		else
		{
			tap(words[0], words.Skip(1).ToArray());
			runUntilIdle();
		}
		printScreen();
	}

	/// <summary>Calls Target.method with the arguments converted to its parameters' types.</summary>
	static void tap(string command, string[] args)
	{
		int dot = command.LastIndexOf('.');
		if (dot <= 0)
		{
			Console.WriteLine("[example] unknown command: " + command);
			return;
		}
		string target = command.Substring(0, dot);
		string method = command.Substring(dot + 1);

		List<GameObject> objects = Engine.Objects;
		IEnumerable<Component> candidates = objects.SelectMany(o => o.GetComponents()).Where(c => c.GetType().Name == target)
			.Concat(objects.Where(o => o.name == target).SelectMany(o => o.GetComponents()))
			.OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1);
		foreach (Component c in candidates)
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= mi.GetParameters().Length);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				values[i] = i < args.Length ? convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
			}
			try { m.Invoke(c, values); }
			catch (TargetInvocationException e) { Engine.report(e.InnerException); }
			return;
		}
		Console.WriteLine("[example] no public method " + method + " on " + target);
	}

	static object convert(string value, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (type == typeof(bool)) return bool.Parse(value);
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static void runFrame()
	{
		try { Engine.RunFrame(); }
		catch (Exception e) { Engine.report(e); }
	}

	/// <summary>Runs frames until nothing has been pending for a few frames.</summary>
	static void runUntilIdle()
	{
		float end = Engine.time + MAX_SECONDS;
		int idleFrames = 0;
		while (idleFrames < 3 && Engine.time < end)
		{
			runFrame();
			idleFrames = Engine.Idle ? idleFrames + 1 : 0;
		}
	}

	static void printScreen()
	{
		Console.WriteLine("=== " + Engine.sceneName + " ===");
		foreach (GameObject go in Engine.Objects)
		{
			TextMeshProUGUI txt = go.GetComponent<TextMeshProUGUI>();
			if (txt != null && txt.text.Length > 0 && visible(go)) Console.WriteLine(go.name + ": " + txt.text);
		}
	}

	/// <summary>Active, inside the screen and not faded out by a canvas group.</summary>
	static bool visible(GameObject go)
	{
		Vector3 pos = go.transform.position;
		if (!go.activeInHierarchy || Math.Abs(pos.x) > Screen.width || Math.Abs(pos.y) > Screen.height) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f) return false;
		}
		return true;
	}

	static void look(string name)
	{
		GameObject go = Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (go == null)
		{
			Console.WriteLine("[look] " + name + ": no such object");
			return;
		}
		StringBuilder sb = new StringBuilder("[look] " + name + ":");
		sb.Append(" active=" + go.activeSelf + " visible=" + visible(go));
		sb.Append(" pos=" + (Vector2)go.transform.localPosition + " size=" + ((RectTransform)go.transform).sizeDelta);
		Image img = go.GetComponent<Image>();
		if (img != null) sb.Append(" sprite=" + (img.sprite == null ? "none" : img.sprite.name) + " color=" + img.color + " fill=" + img.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		TextMeshProUGUI txt = go.GetComponent<TextMeshProUGUI>();
		if (txt != null) sb.Append(" text=\"" + txt.text + "\" color=" + txt.color);
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null) sb.Append(" alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
		Console.WriteLine(sb.ToString());
	}
}
