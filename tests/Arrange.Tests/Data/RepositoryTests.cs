using System;
using System.Linq;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using Xunit;

namespace Arrange.Tests.Data
{
	public class RepositoryTests : IDisposable
	{
		private readonly TestDatabase _db = new TestDatabase();

		public void Dispose() => _db.Dispose();

		private static ArrangeTask Task(string id, string category, int status = 2) =>
			new ArrangeTask { ID = id, Title = "t" + id, CategoryName = category, StatusId = status, TimeStamp = new DateTime(2026, 1, 1), IsImportant = true, IsUrgent = false };

		[Fact]
		public void TaskRepoQueriesByCategoryAndWhereClause()
		{
			var repo = new TaskRepo(_db.Connection);
			Assert.True(repo.Insert(new[] { Task("1", "Work"), Task("2", "Life", 4), Task("3", "Work", 4) }));

			Assert.Equal(new[] { "1", "3" }, repo.SelectByCategory("Work").Select(t => t.ID).OrderBy(i => i));
			Assert.Equal(3, repo.SelectByCategory(null).Count());
			Assert.Equal(2, repo.Count("WHERE StatusId = 4"));
			Assert.Equal(3, repo.Count());

			var stamp = new DateTime(2026, 5, 6, 7, 8, 9);
			Assert.Equal(2, repo.UpdateCategory("Work", "Life", stamp));
			var moved = repo.Select("3");
			Assert.Equal("Life", moved.CategoryName);
			Assert.Equal(stamp, moved.TimeStamp);
			Assert.True(moved.IsImportant);
			Assert.Equal(new[] { "2", "3" }, repo.SelectBy("WHERE StatusId = 4").Select(t => t.ID).OrderBy(i => i));
		}

		[Fact]
		public void ChecklistItemsBelongToTheirTask()
		{
			var repo = new ChecklistItemRepo(_db.Connection);
			var a = Task("a", "Work");
			repo.Insert(new[]
			{
				new ChecklistItem { ID = Guid.NewGuid(), TaskId = "a", Text = "x", IsChecked = true, DisplayOrder = 1 },
				new ChecklistItem { ID = Guid.NewGuid(), TaskId = "a", Text = "y", DisplayOrder = 2 },
				new ChecklistItem { ID = Guid.NewGuid(), TaskId = "b", Text = "z" },
			});

			var items = repo.SelectByTask(a).OrderBy(i => i.DisplayOrder).ToList();
			Assert.Equal(new[] { "x", "y" }, items.Select(i => i.Text));
			Assert.True(items[0].IsChecked);
			Assert.NotEqual(Guid.Empty, items[0].ID);
			Assert.Equal(2, repo.DeleteByTask(a));
			Assert.Single(repo.Select());
			Assert.Throws<ArgumentNullException>(() => repo.SelectByTask(new ArrangeTask()));
		}

		[Fact]
		public void TaskTagRepoUsesTheCompositeKey()
		{
			var repo = new TaskTagRepo(_db.Connection);
			repo.Insert(new[]
			{
				new TaskTag { TaskId = "1", Tag = "home" },
				new TaskTag { TaskId = "1", Tag = "call" },
				new TaskTag { TaskId = "2", Tag = "home" },
			});

			Assert.Null(repo.Select(new TaskTag { TaskId = "2", Tag = "call" }));
			var stamp = new DateTime(2026, 2, 3);
			Assert.True(repo.Update(new TaskTag { TaskId = "1", Tag = "home", IsDeleted = true, TimeStamp = stamp }));
			var updated = repo.Select(new TaskTag { TaskId = "1", Tag = "home" });
			Assert.True(updated.IsDeleted);
			Assert.Equal(stamp, updated.TimeStamp);
			Assert.False(repo.Select(new TaskTag { TaskId = "2", Tag = "home" }).IsDeleted);

			Assert.Equal(new[] { "1", "2" }, repo.SelectByTag(new[] { "home" }).Select(t => t.TaskId).OrderBy(i => i));
			Assert.Equal(3, repo.SelectByTag(new[] { "home", "call" }).Count());
			Assert.Empty(repo.SelectByTag(new string[0]));
			Assert.Equal(2, repo.SelectByTask("1").Count());

			Assert.True(repo.DeleteByPK(new TaskTag { TaskId = "1", Tag = "call" }));
			Assert.False(repo.DeleteByPK(new TaskTag { TaskId = "1", Tag = "call" }));
			Assert.Throws<ArgumentNullException>(() => repo.Select(new TaskTag { TaskId = "1" }));
		}

		[Fact]
		public void HyperlinksAndRecurrencesAreFoundByTask()
		{
			var links = new HyperlinkRepo(_db.Connection);
			links.Insert(new[]
			{
				new ArrangeHyperlink { ID = "l1", TaskId = "1", Url = "http://a" },
				new ArrangeHyperlink { ID = "l2", TaskId = "1", Url = "http://b" },
				new ArrangeHyperlink { ID = "l3", TaskId = "2", Url = "http://c" },
			});
			Assert.True(links.DeleteBy("1"));
			Assert.Equal("l3", Assert.Single(links.Select()).ID);

			var recurrences = new RecurrenceRepo(_db.Connection);
			var inEffect = new DateTime(2026, 3, 4);
			recurrences.Insert(new Recurrence { ID = "r1", TaskID = "1", InEffect = inEffect, Pattern = (int)RecurrencePattern.Weekly, Timestamp = inEffect });
			var found = recurrences.GetByTaskId("1");
			Assert.Equal("r1", found.ID);
			Assert.Equal(inEffect, found.InEffect);
			Assert.Equal((int)RecurrencePattern.Weekly, found.Pattern);
			Assert.Null(recurrences.GetByTaskId("2"));
		}

		[Fact]
		public void RepoBaseGivesNullForAMissingKeyAndFalseForAFailingTransaction()
		{
			var repo = new CategoryRepo(_db.Connection);
			Assert.Null(repo.Select("Nope"));
			Assert.Equal("Work", repo.Select("Work").ID);

			Assert.False(repo.RunInTransction(() =>
			{
				repo.Insert(new Category { ID = "Temp" });
				throw new InvalidOperationException();
			}));
			Assert.Null(repo.Select("Temp"));
			Assert.True(repo.RunInTransction(() => repo.Insert(new Category { ID = "Kept" })));
			Assert.NotNull(repo.Select("Kept"));
		}
	}
}
