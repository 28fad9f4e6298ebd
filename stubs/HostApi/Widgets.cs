// Stands in for the host game's widgets, dialogs and content loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Engine.Graphics;
using XmlUtilities;

namespace Game
{
	public class Widget
	{
		public string Name = string.Empty;

		public bool IsVisible = true;

		public virtual void Update()
		{
		}
	}

	public class WidgetsList : IEnumerable<Widget>
	{
		private List<Widget> m_widgets = new List<Widget>();

		public void Add(Widget widget)
		{
			m_widgets.Add(widget);
		}

		public void Remove(Widget widget)
		{
			m_widgets.Remove(widget);
		}

		public bool Contains(Widget widget)
		{
			return m_widgets.Contains(widget);
		}

		/// <summary>
		/// The first widget of type T with that name, searching inside containers when recursive;
		/// null when there is none.
		/// </summary>
		public T Find<T>(string name, bool recursive) where T : Widget
		{
			foreach (Widget widget in m_widgets)
			{
				if (widget is T found && widget.Name == name)
				{
					return found;
				}
				if (recursive && widget is ContainerWidget container)
				{
					T inner = container.Children.Find<T>(name, true);
					if (inner != null)
					{
						return inner;
					}
				}
			}
			return null;
		}

		public IEnumerator<Widget> GetEnumerator()
		{
			return m_widgets.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ContainerWidget : Widget
	{
		public WidgetsList Children = new WidgetsList();

		/// <summary>
		/// One child widget of target per element: the element's name is the widget's type in
		/// Game, its Name attribute the widget's name; a container's elements become its children.
		/// </summary>
		public static void LoadContents(ContainerWidget target, XElement node)
		{
			foreach (XElement element in node.Elements())
			{
				Widget widget = (Widget)Activator.CreateInstance(typeof(Widget).Assembly.GetType("Game." + element.Name.LocalName, true));
				widget.Name = XmlUtils.GetAttribute(element, "Name", string.Empty);
				if (widget is ContainerWidget container)
				{
					LoadContents(container, element);
				}
				target.Children.Add(widget);
			}
		}
	}

	public class StackPanelWidget : ContainerWidget
	{
	}

	public class LabelWidget : Widget
	{
		public string Text = string.Empty;

		public float FontScale = 1f;

		public Engine.Vector2 Margin;

		public Engine.Color Color = Engine.Color.White;
	}

	/// <summary>
	/// IsClicked is set by the host for one frame.
	/// </summary>
	public class ButtonWidget : Widget
	{
		public bool IsClicked;
	}

	public class BitmapButtonWidget : ButtonWidget
	{
		public Engine.Vector2 Size;

		public Subtexture NormalSubtexture;

		public Subtexture ClickedSubtexture;
	}

	public class SliderWidget : Widget
	{
		public float MinValue;

		public float MaxValue = 1f;

		public float Granularity;

		public float Value;

		public string Text = string.Empty;
	}

	public class Dialog : ContainerWidget
	{
	}

	public enum MessageDialogButton
	{
		Button1
	}

	public static class DialogsManager
	{
		public static List<Dialog> Dialogs = new List<Dialog>();

		public static void ShowDialog(ContainerWidget parentWidget, Dialog dialog)
		{
			Dialogs.Add(dialog);
		}

		public static void HideDialog(Dialog dialog)
		{
			Dialogs.Remove(dialog);
		}
	}

	public class Subtexture
	{
		public Texture2D Texture;

		public Subtexture(Texture2D texture)
		{
			Texture = texture;
		}
	}

	public static class ContentManager
	{
		/// <summary>
		/// Loads the file under the output's Content/ whose path without extension is name: XML for
		/// an XElement or a Model, a PNG for a Texture2D or a Subtexture.
		/// </summary>
		public static T Get<T>(string name)
		{
			bool isXml = typeof(T) == typeof(XElement) || typeof(T) == typeof(Model);
			string path = Path.Combine(AppContext.BaseDirectory, "Content", name + (isXml ? ".xml" : ".png"));
			if (!File.Exists(path))
			{
				throw new InvalidOperationException($"Content \"{name}\" of type {typeof(T).Name} not found.");
			}
			object content;
			if (typeof(T) == typeof(XElement))
			{
				content = XElement.Load(path);
			}
			else if (typeof(T) == typeof(Model))
			{
				content = Model.Load(XElement.Load(path));
			}
			else if (typeof(T) == typeof(Texture2D))
			{
				content = new Texture2D(name);
			}
			else
			{
				content = new Subtexture(new Texture2D(name));
			}
			return (T)content;
		}
	}
}
