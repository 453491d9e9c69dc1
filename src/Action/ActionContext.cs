using System;
using System.Collections;
using System.Collections.Generic;
using RAIN.Utility;

namespace RAIN.Action
{
	/// <summary>
	/// Defines the context in which an action executes. It stores the performance state that 
	/// is not stored on a per-agent basis.  Action states are also specified in this class.
	/// Note that you may have ActionContext dependencies.  One such example is an agent inventory,
	/// which depends on the agent status in case it becomes impossible to carry items.
	/// </summary>

	public class ActionContext
	{
		/// <summary>
		/// Keys are item names and values are stored as object, so GetContextItem converts them to
		/// the requested type when reading.
		/// </summary>
		private Hashtable _contextVariables = new Hashtable();
		
		private List<Dependency> _contextDependencies = new List<Dependency>();
		
		public ActionContext()
		{
		}
		
		/// <summary>
		/// Stores a dependency pair.  Items added as a dependency
		/// of other items will clear when items they depend upon
		/// are changed or removed.
		/// </summary>
		public void AddDependency(string itemName, string dependsOnItemName)
		{
			// Duplicate pairs are not checked, so the same pair can be stored more than once.
			// RemoveDependency removes every copy.
			_contextDependencies.Add(new Dependency(itemName, dependsOnItemName));
		}
		
		
		/// <summary>
		/// Clears a specific dependency pair, if it exists.
		/// </summary>
		public void RemoveDependency(string itemName, string dependsOnItemName)
		{
			// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
			for (int i = _contextDependencies.Count-1 ; i >= 0 ; --i)
			{
				if (_contextDependencies[i].GetItemName() == itemName && _contextDependencies[i].DependsOn(dependsOnItemName))
				{
					_contextDependencies.RemoveAt(i);
				}
			}
		}
		

		/// <summary>
		/// Clears all dependencies
		/// </summary>
		public void ClearDependencies()
		{
			_contextDependencies.Clear();
		}

		/// <summary>
		/// Returns a context item of type T with a name of itemName
		/// </summary>
		public T GetContextItem<T>(string itemName)
		{
			// Any failure in lookup or conversion is swallowed and yields default(T). A missing
			// item and an item that cannot be converted therefore look the same to the caller.
			try 
			{
				if (_contextVariables.ContainsKey(itemName)) 
				{
					object item = _contextVariables[itemName];
					
					if (item is T) 
					{
						return (T)item;
					} 
					else 
					{
						return TypeConvert.ConvertValue<T>(item);
					}
				}
			} 
			catch { }
			
			return default(T);
		}

		[Obsolete("AddContextItem is obsolete.  Use SetContextItem instead.")]
		public void AddContextItem<T>(string itemName, T value, bool replaceIfExists)
		{
			// With replaceIfExists false, an existing item is left untouched and its dependents
			// are not cleared.
			if (replaceIfExists || !_contextVariables.ContainsKey(itemName)) 
			{
				AddContextItem(itemName, value);
			}
		}

		/// <summary>
		/// Sets a context item of type T with a name of itemName
		/// </summary>
		public void SetContextItem<T>(string itemName, T value)
		{
			// Removing first keeps Hashtable.Add from throwing on an existing key. It also clears
			// dependents even when the new value equals the old one.
			RemoveContextItem(itemName);
			_contextVariables.Add(itemName, value);
		}

		/// <summary>
		/// Please use SetContextItem instead.
		/// </summary>
		[Obsolete("AddContextItem is obsolete.  Use SetContextItem instead.")]
		public void AddContextItem<T>(string itemName, T value)
		{
			RemoveContextItem(itemName);
			_contextVariables.Add(itemName, value);
		}
		
		/// <summary>
		/// Removes a context item from the variable lookup table
		/// and clears the items that depend on it.
		/// </summary>
		public void RemoveContextItem(string itemName)
		{
			if (_contextVariables.ContainsKey(itemName)) 
			{
				_contextVariables.Remove(itemName);
			}
			
			// Runs even when the item did not exist, so its dependents are cleared either way.
			ClearDependentVariables(itemName);
		}

		/// <summary>
		/// Returns true if the item exists in the context
		/// </summary>
		public bool ContextItemExists(string itemName)
		{
			return _contextVariables.ContainsKey(itemName);
		}
		
		/// <summary>
		/// Makes toItemName match fromItemName.  This essentially copies
		/// the value of fromItemName to a new context variable of toItemName.
		/// </summary>
		public void Assign(string toItemName, string fromItemName)
		{
			try 
			{
				if (_contextVariables.ContainsKey(fromItemName)) 
				{
					object sourceVar = _contextVariables[fromItemName];
					// The source value is read before this removal. If the source depends on the
					// target, it is cleared but still reassigned from the saved value.
					RemoveContextItem(toItemName);
					_contextVariables.Add(toItemName, sourceVar);
				}
			} 
			catch { }
		}

		/// <summary>
		/// Called to clear all context items.  
		/// </summary>
		public void Clear()
		{
			// Only values are removed; dependency pairs stay registered.
			_contextVariables.Clear();
		}

		/// <summary>
		/// Called to clear all context items related to a given item.
		/// </summary>
		private void ClearDependentVariables(string itemChanged)
		{
			foreach (Dependency dependency in _contextDependencies)
			{
				if (dependency.DependsOn(itemChanged) && _contextVariables.ContainsKey(dependency.GetItemName()))
				{
					// Recurses, so clearing follows chains. If C depends on B and B depends on A,
					// changing A clears B and then C. Only items still present are removed, so each
					// step clears one item and a cycle of dependencies ends.
					RemoveContextItem(dependency.GetItemName());
				}
			}
		}
	}
}
