/*
 * Parses in two phases: a regex first splits the whole text into tokens, and any text it cannot
 * match fails the parse. Recursive descent then builds the tree, with one ParseLevel call per
 * precedence row in _levels and unary operators, parentheses and literals at the bottom. _position
 * is the shared cursor into the token list, and every parsing method advances it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RAIN.Representation
{
	/// <summary>
	/// Turns text into an Expression.  Literals: whole numbers (int), numbers with a '.' (float),
	/// true, false and "strings"; other names read context items.  Operators, lowest precedence
	/// first: || ; && ; == != ; &lt; &lt;= &gt; &gt;= ; + - ; * / ; then unary ! and -.
	/// </summary>
	public class ExpressionParser
	{
		/// <summary>
		/// \G makes each match start where the last one ended, so an unmatched character halts
		/// tokenizing; two-character operators come first so "&lt;=" is not split into "&lt;" and
		/// "=".
		/// </summary>
		private static readonly Regex _token = new Regex(@"\G\s*(?:(?<number>\d+(?:\.\d+)?)|(?<name>[A-Za-z_]\w*)|""(?<text>[^""]*)""|(?<op>\|\||&&|[=!<>]=|[<>+\-*/!()]))");

		/// <summary>
		/// Row 0 binds loosest; ParseLevel(i) takes its operands from row i + 1.
		/// </summary>
		private static readonly string[][] _levels =
		{
			new[] { "||" }, new[] { "&&" }, new[] { "==", "!=" }, new[] { "<", "<=", ">", ">=" }, new[] { "+", "-" }, new[] { "*", "/" }
		};

		private string _text;
		private List<Match> _tokens = new List<Match>();
		private int _position;

		/// <summary>
		/// Parses expression; empty or blank text gives an empty Expression.  Throws a
		/// FormatException for malformed text.
		/// </summary>
		public static Expression Parse(string expression)
		{
			if (string.IsNullOrWhiteSpace(expression))
			{
				return new Expression();
			}

			ExpressionParser parser = new ExpressionParser();
			parser._text = expression;
			int end = 0;
			for (Match match = _token.Match(expression); match.Success; match = _token.Match(expression, end))
			{
				parser._tokens.Add(match);
				end = match.Index + match.Length;
			}
			// Leftover text could not be tokenized: for example, "laps # 2" stops at "#", and an
			// unclosed quote stops at the quote.
			if (expression.Substring(end).Trim().Length > 0)
			{
				throw parser.Malformed();
			}

			Expression result = parser.ParseLevel(0);
			// Leftover tokens mean two operands have no operator between them; for example, "1 2"
			// parses 1 and leaves 2.
			if (parser._position < parser._tokens.Count)
			{
				throw parser.Malformed();
			}
			return result;
		}

		private Expression ParseLevel(int level)
		{
			if (level == _levels.Length)
			{
				return ParseUnary();
			}

			Expression left = ParseLevel(level + 1);
			// Operator() gives an empty string for a non-operator token and null past the end;
			// neither is in any row, so the loop ends.
			while (Array.IndexOf(_levels[level], Operator()) >= 0)
			{
				string op = Operator();
				_position++;
				// Folding into left makes "laps - 1 - 1" read as (laps - 1) - 1, which is 1 when
				// laps is 3.
				left = new Expression(op, left, ParseLevel(level + 1));
			}
			return left;
		}

		private Expression ParseUnary()
		{
			if (_position >= _tokens.Count)
			{
				throw Malformed();
			}

			Match token = _tokens[_position++];
			string op = token.Groups["op"].Value;
			if (op == "!" || op == "-")
			{
				// A null right side marks the unary form, and the recursion allows stacks such as
				// "!-x".
				return new Expression(op, ParseUnary(), null);
			}
			if (op == "(")
			{
				Expression inner = ParseLevel(0);
				if (Operator() != ")")
				{
					throw Malformed();
				}
				_position++;
				return inner;
			}
			if (token.Groups["number"].Success)
			{
				string number = token.Groups["number"].Value;
				return new Expression(null, number.Contains('.') ? (object)float.Parse(number, CultureInfo.InvariantCulture) : int.Parse(number));
			}
			if (token.Groups["text"].Success)
			{
				return new Expression(null, token.Groups["text"].Value);
			}

			string name = token.Groups["name"].Value;
			if (name == "true" || name == "false")
			{
				return new Expression(null, name == "true");
			}
			// An empty name means the token was an operator in operand position, such as ")" or
			// "*".
			if (name.Length == 0)
			{
				throw Malformed();
			}
			return new Expression(name, null);
		}

		private string Operator()
		{
			return _position < _tokens.Count ? _tokens[_position].Groups["op"].Value : null;
		}

		private FormatException Malformed()
		{
			return new FormatException("Malformed expression: " + _text);
		}
	}
}
