// Stands in for the host game's project, subsystems, entities and saved values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TemplatesDatabase;

namespace TemplatesDatabase
{
	public class ValuesDictionary : IEnumerable<KeyValuePair<string, object>>
	{
		private Dictionary<string, object> m_values = new Dictionary<string, object>();

		public bool ContainsKey(string key)
		{
			return m_values.ContainsKey(key);
		}

		public T GetValue<T>(string key)
		{
			return (T)m_values[key];
		}

		public void SetValue<T>(string key, T value)
		{
			m_values[key] = value;
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return m_values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace GameEntitySystem
{
	public class Project
	{
		public List<Subsystem> Subsystems = new List<Subsystem>();

		public List<Entity> Entities = new List<Entity>();

		/// <summary>
		/// Returns null when there is no such subsystem, or throws when throwOnError is set.
		/// </summary>
		public T FindSubsystem<T>(bool throwOnError = false) where T : class
		{
			foreach (Subsystem subsystem in Subsystems)
			{
				if (subsystem is T found)
				{
					return found;
				}
			}
			if (throwOnError)
			{
				throw new InvalidOperationException($"Subsystem {typeof(T).Name} not found.");
			}
			return null;
		}

		public void AddSubsystem(Subsystem subsystem)
		{
			subsystem.Project = this;
			Subsystems.Add(subsystem);
		}

		/// <summary>
		/// Adds the entity, or adds it again, and tells every subsystem.
		/// </summary>
		public void AddEntity(Entity entity)
		{
			entity.Project = this;
			if (!Entities.Contains(entity))
			{
				Entities.Add(entity);
			}
			foreach (Subsystem subsystem in Subsystems)
			{
				subsystem.OnEntityAdded(entity);
			}
		}
	}

	public class Subsystem
	{
		public Project Project { get; internal set; }

		public virtual void Load(ValuesDictionary valuesDictionary)
		{
		}

		/// <summary>
		/// Saves nothing of its own, so it accepts a null dictionary.
		/// </summary>
		public virtual void Save(ValuesDictionary valuesDictionary)
		{
		}

		public virtual void OnEntityAdded(Entity entity)
		{
		}
	}

	public class Component
	{
		public Entity Entity { get; internal set; }
	}

	public class Entity
	{
		public Project Project { get; internal set; }

		public List<Component> Components = new List<Component>();

		public Entity(params Component[] components)
		{
			foreach (Component component in components)
			{
				component.Entity = this;
				Components.Add(component);
			}
		}

		public T FindComponent<T>() where T : class
		{
			foreach (Component component in Components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}
	}
}

namespace XmlUtilities
{
	public static class XmlUtils
	{
		public static string GetAttribute(XElement element, string name, string defaultValue)
		{
			XAttribute attribute = element.Attribute(name);
			return attribute != null ? attribute.Value : defaultValue;
		}
	}
}
