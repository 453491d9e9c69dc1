namespace RAIN.Action
{
	/// <summary>
	/// One dependency pair: the item itemName depends on the item dependsOnItemName.
	/// </summary>
	public class Dependency
	{
		private string _itemName;

		private string _dependsOnItemName;

		public Dependency(string itemName, string dependsOnItemName)
		{
			_itemName = itemName;
			_dependsOnItemName = dependsOnItemName;
		}

		public string GetItemName()
		{
			return _itemName;
		}

		public bool DependsOn(string itemName)
		{
			return _dependsOnItemName == itemName;
		}
	}
}
