/*
 * Tests the context's item store and the rule that setting an item clears the items that depend on
 * it, directly or through a chain. Each test builds its own context.
 */
using RAIN.Action;
using Xunit;

namespace Tests
{
	public class ActionContextTests
	{
		[Fact]
		public void TypedReadConvertsAndMissingReadsDefault()
		{
			ActionContext context = new ActionContext();
			context.SetContextItem("count", "5");
			Assert.Equal(5, context.GetContextItem<int>("count"));
			// An unset name read as int gives 0.
			Assert.Equal(0, context.GetContextItem<int>("missing"));
			context.RemoveContextItem("count");
			Assert.False(context.ContextItemExists("count"));
		}

		[Fact]
		public void SettingAnItemClearsTheChainThatDependsOnIt()
		{
			ActionContext context = new ActionContext();
			context.AddDependency("B", "A");
			context.AddDependency("C", "B");
			context.SetContextItem("B", 1);
			context.SetContextItem("C", 2);
			// C depends on B, which depends on A, so setting A clears both.
			context.SetContextItem("A", 0);
			Assert.False(context.ContextItemExists("B"));
			Assert.False(context.ContextItemExists("C"));

			context.RemoveDependency("B", "A");
			context.SetContextItem("B", 1);
			context.SetContextItem("A", 0);
			Assert.True(context.ContextItemExists("B"));

			context.AddDependency("B", "A");
			// With a cycle, setting A clears B, yet A itself survives.
			context.AddDependency("A", "B");
			context.SetContextItem("B", 1);
			context.SetContextItem("A", 0);
			Assert.False(context.ContextItemExists("B"));
			Assert.True(context.ContextItemExists("A"));
		}

		[Fact]
		public void AddWithoutReplaceKeepsTheOldValue()
		{
			ActionContext context = new ActionContext();
#pragma warning disable CS0618
			// CS0618 is the obsolete-member warning, silenced only around these two calls.
			context.AddContextItem("mode", "idle", false);
			context.AddContextItem("mode", "run", false);
#pragma warning restore CS0618
			Assert.Equal("idle", context.GetContextItem<string>("mode"));
		}

		[Fact]
		public void AssignCopiesAndClearKeepsDependencies()
		{
			ActionContext context = new ActionContext();
			context.AddDependency("B", "A");
			context.SetContextItem("A", 7);
			// The first argument receives the second one's value.
			context.Assign("B", "A");
			Assert.Equal(7, context.GetContextItem<int>("B"));

			// Clear drops the items but not the dependency, so setting A still clears B.
			context.Clear();
			Assert.False(context.ContextItemExists("A"));
			context.SetContextItem("B", 1);
			context.SetContextItem("A", 0);
			Assert.False(context.ContextItemExists("B"));
		}
	}
}
