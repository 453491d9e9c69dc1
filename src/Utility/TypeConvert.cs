using System;
using System.Globalization;

namespace RAIN.Utility
{
	public static class TypeConvert
	{
		/// <summary>
		/// Converts value to T with the invariant culture; null gives default(T).
		/// Throws where the value cannot be converted.
		/// </summary>
		public static T ConvertValue<T>(object value)
		{
			if (value == null)
			{
				return default(T);
			}

			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
