/*
 * Each case parses text and evaluates it against a new context holding laps 3 and energy 10. The
 * result is read as object, so its exact type (int, float or bool) is asserted.
 */
using System;
using RAIN.Action;
using RAIN.Representation;
using Xunit;

namespace Tests
{
	public class ExpressionTests
	{
		private static object Evaluate(string text)
		{
			ActionContext context = new ActionContext();
			context.SetContextItem("laps", 3);
			context.SetContextItem("energy", 10);
			return ExpressionParser.Parse(text).Evaluate(0, context).GetValue<object>();
		}

		[Fact]
		public void PrecedenceAndNames()
		{
			Assert.Equal(3, Evaluate("laps"));
			// alarm is unset, so it has no value, which reads as false.
			Assert.Equal(true, Evaluate("energy > 0 && !alarm"));
			Assert.Equal(true, Evaluate("(1 + 2) * 3 == 9"));
			Assert.Equal(7, Evaluate("1 + 2 * 3"));
			Assert.Equal(1, Evaluate("laps - 1 - 1"));
			// Comparisons bind tighter than ==, giving (true == true) || false.
			Assert.Equal(true, Evaluate("1 < 2 == 2 >= 2 || false"));
		}

		[Fact]
		public void IntAndFloatArithmetic()
		{
			Assert.Equal(3, Evaluate("7 / 2"));
			Assert.Equal(3.5f, Evaluate("7 / 2.0"));
			Assert.Equal(-3, Evaluate("-laps"));
			// No value is not an int, so the float path runs with it as 0.
			Assert.Equal(1f, Evaluate("alarm + 1"));
		}

		[Fact]
		public void EqualityAcrossNumberTypesAndOnStrings()
		{
			Assert.Equal(true, Evaluate("3 == 3.0"));
			Assert.Equal(true, Evaluate("\"idle\" == \"idle\""));
			Assert.Equal(true, Evaluate("\"idle\" != \"run\""));
		}

		[Fact]
		public void AndOrLeaveTheRightSideUnevaluated()
		{
			// 1 / 0 between ints would throw, so these pass only if the right side is skipped.
			Assert.Equal(false, Evaluate("false && 1 / 0 == 0"));
			Assert.Equal(true, Evaluate("true || 1 / 0 == 0"));
		}

		[Fact]
		public void EmptyTextGivesFalseAndZero()
		{
			ExpressionValue value = ExpressionParser.Parse("  ").Evaluate(0, new ActionContext());
			Assert.False(value.GetValue<bool>());
			Assert.Equal(0, value.GetValue<int>());
		}

		[Fact]
		public void MalformedTextThrows()
		{
			foreach (string text in new[] { "3 +", "(1", "\"open", "1 2", "laps # 2", ")" })
			{
				FormatException error = Assert.Throws<FormatException>(() => ExpressionParser.Parse(text));
				Assert.Contains(text, error.Message);
			}
		}
	}
}
