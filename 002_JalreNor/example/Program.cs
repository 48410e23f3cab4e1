// The host's part of the app: what Unity does for the scripts (load a scene, build its objects, run
// frames, deliver a user's taps), driven by commands typed one a line on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: load SCENE | click PATH | type PATH TEXT | pick PATH INDEX | slide PATH VALUE"
		+ " | key KEYCODE | mouse BUTTON [PATH] | hover [PATH] | frames [N] | show | help | quit";

	/// <summary>
	/// Arguments: [FILE] [--data FOLDER] [--desktop] [--development]. FOLDER holds PlayerPrefs and persistentDataPath (default
	/// ./JalreNorData); FILE is a deck file handed to the app, as an operating system would open it:
	/// first, where the app reads it (Environment.GetCommandLineArgs()[1]). --desktop runs the app as on a
	/// desktop (right-click menus, tooltips without touch) rather than a handheld device.
	/// --development runs it as a development build (Debug.isDebugBuild: F-keys, logs to standard error).
	/// </summary>
	public static void Main(string[] args)
	{
		string data = "JalreNorData", file = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else if (args[i] == "--desktop")
				StandIn.DeviceType = DeviceType.Desktop;
			else if (args[i] == "--development")
				StandIn.IsDebugBuild = true;
			else
				file = args[i];
		}
		Start(Path.GetFullPath(data), file);
		Console.WriteLine(Help);
		string line;
		while ((line = Console.ReadLine()) != null && !StandIn.QuitRequested) {
			if (line.Trim().Length == 0)
				continue;
			try {
				if (!Run(line, Console.Out))
					break;
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>Registers the scenes and prefabs, then starts with the splash scene going on to Home.</summary>
	public static void Start(string dataFolder, string deckFile)
	{
		StandIn.DataFolder = dataFolder;
		Directory.CreateDirectory(dataFolder);
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		StandIn.RunFrames(2);
		// The splash animation's end event.
		UnityEngine.Object.FindObjectOfType<GCSplashController>().switchScene();
		StandIn.RunFrames(2);
		if (deckFile != null) {
			Singleton<XrayFileReader>.Instance.LoadFileInDeckBulider(deckFile);
			StandIn.RunFrames(2);
		}
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string command = words[0].ToLowerInvariant();
		string arg = words.Length > 1 ? words[1] : null;
		string rest = words.Length > 2 ? words[2] : "";
		switch (command) {
		case "load":
			SceneManager.LoadScene(arg);
			break;
		case "click":
			Click(Find((arg + " " + rest).Trim()));
			break;
		case "type":
			InputField field = Find(arg).GetComponent<InputField>();
			field.Select();
			field.text = rest.Replace("\\n", "\n");
			field.DeactivateInputField();
			break;
		case "pick":
			Find(arg).GetComponent<Dropdown>().value = int.Parse(rest);
			break;
		case "slide":
			Find(arg).GetComponent<Slider>().value = float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
			break;
		case "key":
			StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
			break;
		case "mouse":
			// Mouse button N pressed during the next frame; on an object (its collider), button 0 is its OnMouseDown.
			GameObject pressed = rest.Length > 0 ? Find(rest) : null;
			StandIn.PressMouseButton(int.Parse(arg), pressed == null ? Vector3.zero : pressed.transform.position);
			if (pressed != null && arg == "0")
				StandIn.Send(pressed, "OnMouseDown");
			break;
		case "hover":
			Hover(arg == null ? null : Find((arg + " " + rest).Trim()), output);
			break;
		case "frames":
			StandIn.RunFrames(arg == null ? 1 : int.Parse(arg));
			return true;
		case "show":
			Show(output);
			return true;
		case "quit":
			return false;
		default:
			output.WriteLine(Help);
			return true;
		}
		StandIn.RunFrames(2);
		return !StandIn.QuitRequested;
	}

	/// <summary>
	/// An active object by its path of names from a root, e.g. Canvas/MenuPanel/SaveButton; NAME#N
	/// takes the N-th (from 0) child of that name.
	/// </summary>
	public static GameObject Find(string path)
	{
		IEnumerable<Transform> level = Roots();
		Transform found = null;
		foreach (string part in path.Split('/')) {
			string name = part;
			int index = 0;
			int hash = part.LastIndexOf('#');
			if (hash > 0) {
				name = part.Substring(0, hash);
				index = int.Parse(part.Substring(hash + 1));
			}
			found = level.Where(t => t.gameObject.activeSelf && t.name == name).ElementAtOrDefault(index);
			if (found == null)
				throw new ArgumentException("no active object " + path);
			level = found.Cast<Transform>();
		}
		return found.gameObject;
	}

	static IEnumerable<Transform> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.name);
	}

	/// <summary>A tap: a button's onClick, a toggle's switch.</summary>
	public static void Click(GameObject target)
	{
		Selectable selectable = target.GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable)
			throw new InvalidOperationException(target.name + " is not interactable");
		Toggle toggle = target.GetComponent<Toggle>();
		if (toggle != null)
			toggle.isOn = !toggle.isOn;
		else
			target.GetComponent<Button>().onClick.Invoke();
	}

	static GameObject hovered;

	/// <summary>
	/// Moves the pointer onto target (null: off every object): OnPointerExit to the object it leaves,
	/// OnPointerEnter to target; prints target's preferred height, which a hover may change.
	/// </summary>
	public static void Hover(GameObject target, TextWriter output)
	{
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		IPointerExitHandler exit = hovered == null ? null : hovered.GetComponent<IPointerExitHandler>();
		if (exit != null)
			exit.OnPointerExit(pointer);
		hovered = target;
		if (target == null)
			return;
		IPointerEnterHandler enter = target.GetComponent<IPointerEnterHandler>();
		if (enter != null)
			enter.OnPointerEnter(pointer);
		LayoutElement layout = target.GetComponent<LayoutElement>();
		if (layout != null)
			output.WriteLine(target.name + " height " + layout.preferredHeight);
	}

	/// <summary>Prints the active scene: the tree of active objects with what they display.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (Transform root in Roots())
			Show(root, "", output);
	}

	static void Show(Transform t, string indent, TextWriter output)
	{
		if (!t.gameObject.activeSelf)
			return;
		string shown = "";
		Text text = t.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text))
			shown += " \"" + text.text.Replace("\n", "\\n") + "\"";
		InputField input = t.GetComponent<InputField>();
		if (input != null)
			shown += " [input \"" + input.text.Replace("\n", "\\n") + "\"]";
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null)
			shown += toggle.isOn ? " [on]" : " [off]";
		Slider slider = t.GetComponent<Slider>();
		if (slider != null)
			shown += " [" + slider.value + "]";
		Dropdown dropdown = t.GetComponent<Dropdown>();
		if (dropdown != null && dropdown.options.Count > 0)
			shown += " [" + dropdown.options[dropdown.value].text + "]";
		Image image = t.GetComponent<Image>();
		if (image != null && !image.color.Equals(Color.white))
			shown += " [" + image.color + "]";
		Animator animator = t.GetComponent<Animator>();
		if (animator != null && StandIn.AnimatorState(animator) != "")
			shown += " [animator " + StandIn.AnimatorState(animator) + "]";
		Button button = t.GetComponent<Button>();
		if (button != null)
			shown += button.interactable ? " [button]" : " [button, off]";
		output.WriteLine(indent + t.name + shown);
		foreach (Transform child in t)
			Show(child, indent + "  ", output);
	}
}
