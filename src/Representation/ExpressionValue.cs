using RAIN.Utility;

namespace RAIN.Representation
{
	/// <summary>
	/// The value an Expression evaluates to; null where it has none.
	/// </summary>
	public class ExpressionValue
	{
		private object _value;

		public ExpressionValue(object value)
		{
			_value = value;
		}

		/// <summary>
		/// Returns the value as T.  No value, or one that cannot be converted, gives default(T).
		/// </summary>
		public T GetValue<T>()
		{
			if (_value is T)
			{
				return (T)_value;
			}

			try
			{
				return TypeConvert.ConvertValue<T>(_value);
			}
			catch
			{
				return default(T);
			}
		}
	}
}
