using RAIN.Action;

namespace RAIN.Representation
{
	/// <summary>
	/// A parsed expression: a literal, a context item name, or an operator over one or two
	/// expressions.  An empty Expression has no value.
	/// </summary>
	public class Expression
	{
		private string _name;
		private object _value;
		private string _operator;
		private Expression _left;
		private Expression _right;

		public Expression()
		{
		}

		/// <summary>
		/// A context item read by name, or a literal value where name is null.
		/// </summary>
		internal Expression(string name, object value)
		{
			_name = name;
			_value = value;
		}

		/// <summary>
		/// A binary operator, or a unary one where right is null.
		/// </summary>
		internal Expression(string op, Expression left, Expression right)
		{
			_operator = op;
			_left = left;
			_right = right;
		}

		public ExpressionValue Evaluate(float deltaTime, ActionContext context)
		{
			return new ExpressionValue(Value(deltaTime, context));
		}

		private object Value(float deltaTime, ActionContext context)
		{
			if (_name != null)
			{
				return context.GetContextItem<object>(_name);
			}
			if (_operator == null)
			{
				return _value;
			}

			object left = _left.Value(deltaTime, context);
			if (_right == null)
			{
				return _operator == "!" ? !IsTrue(left) : Arithmetic("-", 0, left);
			}
			// The right side of && and || is evaluated only where the left does not decide.
			if (_operator == "&&")
			{
				return IsTrue(left) && IsTrue(_right.Value(deltaTime, context));
			}
			if (_operator == "||")
			{
				return IsTrue(left) || IsTrue(_right.Value(deltaTime, context));
			}

			object right = _right.Value(deltaTime, context);
			switch (_operator)
			{
				case "==": return Same(left, right);
				case "!=": return !Same(left, right);
				case "<": return Number(left) < Number(right);
				case "<=": return Number(left) <= Number(right);
				case ">": return Number(left) > Number(right);
				case ">=": return Number(left) >= Number(right);
			}
			return Arithmetic(_operator, left, right);
		}

		/// <summary>
		/// Int with int gives int; anything else gives float.  No value counts as 0.
		/// </summary>
		private static object Arithmetic(string op, object left, object right)
		{
			if (left is int && right is int)
			{
				int a = (int)left, b = (int)right;
				return op == "+" ? a + b : op == "-" ? a - b : op == "*" ? a * b : a / b;
			}

			float x = new ExpressionValue(left).GetValue<float>(), y = new ExpressionValue(right).GetValue<float>();
			return op == "+" ? x + y : op == "-" ? x - y : op == "*" ? x * y : x / y;
		}

		/// <summary>
		/// Numbers compare by value whatever their type; other values with Equals.
		/// </summary>
		private static bool Same(object left, object right)
		{
			if (IsNumber(left) && IsNumber(right))
			{
				return Number(left) == Number(right);
			}
			return Equals(left, right);
		}

		private static bool IsNumber(object value)
		{
			return value is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal;
		}

		private static double Number(object value)
		{
			return new ExpressionValue(value).GetValue<double>();
		}

		private static bool IsTrue(object value)
		{
			return new ExpressionValue(value).GetValue<bool>();
		}
	}
}
