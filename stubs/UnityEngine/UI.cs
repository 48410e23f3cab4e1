// Stands in for Unity's UI package (UnityEngine.UI): only what 002_JalreNor's scripts and a host call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>There is no font rendering: a best-fit text uses its largest allowed size.</summary>
	public class TextGenerator
	{
		public int fontSizeUsedForBestFit { get; internal set; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		private readonly TextGenerator generator = new TextGenerator();

		public string text = "";
		public int fontSize = 14;
		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;

		public TextGenerator cachedTextGenerator
		{
			get
			{
				generator.fontSizeUsedForBestFit = resizeTextForBestFit ? resizeTextMaxSize : fontSize;
				return generator;
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		/// <summary>
		/// This does nothing, so no object becomes selected; in Unity, Select makes this the event
		/// system's selected object.
		/// </summary>
		public virtual void Select()
		{
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>Setting isOn to another value fires onValueChanged, as a tap on the toggle does.</summary>
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool isOnValue;

		public bool isOn
		{
			get { return isOnValue; }
			set
			{
				if (value == isOnValue)
					return;
				isOnValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>value is kept within [minValue, maxValue]; a change fires onValueChanged.</summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		private float minValueField;
		private float maxValueField = 1f;
		private float valueField;

		public float minValue
		{
			get { return minValueField; }
			set { minValueField = value; this.value = valueField; }
		}

		public float maxValue
		{
			get { return maxValueField; }
			set { maxValueField = value; this.value = valueField; }
		}

		public float value
		{
			get { return valueField; }
			set
			{
				float clamped = System.Math.Min(System.Math.Max(value, minValueField), maxValueField);
				if (clamped == valueField)
					return;
				valueField = clamped;
				onValueChanged.Invoke(clamped);
			}
		}
	}

	/// <summary>value indexes options; picking another option fires onValueChanged.</summary>
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		public DropdownEvent onValueChanged = new DropdownEvent();
		public List<OptionData> options = new List<OptionData>();
		private int valueField;

		public int value
		{
			get { return valueField; }
			set
			{
				int clamped = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
				if (clamped == valueField)
					return;
				valueField = clamped;
				onValueChanged.Invoke(clamped);
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			this.options.AddRange(options);
		}

		public void ClearOptions()
		{
			options.Clear();
			valueField = 0;
		}
	}

	/// <summary>
	/// A host types as a user does: Select(), set text (fires onValueChanged), then DeactivateInputField()
	/// (fires onEndEdit).
	/// </summary>
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public int caretPosition;
		public int selectionAnchorPosition;
		private string textValue = "";

		public bool isFocused { get; private set; }

		public string text
		{
			get { return textValue; }
			set
			{
				value = value ?? "";
				caretPosition = System.Math.Min(caretPosition, value.Length);
				selectionAnchorPosition = System.Math.Min(selectionAnchorPosition, value.Length);
				if (value == textValue)
					return;
				textValue = value;
				onValueChanged.Invoke(value);
			}
		}

		public override void Select()
		{
			isFocused = true;
		}

		public void DeactivateInputField()
		{
			if (!isFocused)
				return;
			isFocused = false;
			onEndEdit.Invoke(textValue);
		}
	}

	/// <summary>A scroll (setting verticalNormalizedPosition, 1 = top, 0 = bottom) fires onValueChanged.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		private float verticalValue = 1f;

		public float verticalNormalizedPosition
		{
			get { return verticalValue; }
			set
			{
				value = System.Math.Min(System.Math.Max(value, 0f), 1f);
				if (value == verticalValue)
					return;
				verticalValue = value;
				// The x of the reported position is always 0; Unity reports the horizontal
				// normalized position there.
				onValueChanged.Invoke(new Vector2(0f, value));
			}
		}
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minHeight = -1f;
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
	}

	/// <summary>No layout is computed: the groups only hold their settings.</summary>
	public abstract class LayoutGroup : MonoBehaviour
	{
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public bool childForceExpandHeight = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
