using System;
using System.Collections.Generic;
using System.Linq;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using Newtonsoft.Json;
using Xunit;

namespace Arrange.Tests.Data
{
	public class ConversionTests
	{
		[Fact]
		public void EntitiesSurviveTheSyncFileRoundTrip()
		{
			var itemId = Guid.NewGuid();
			var task = new ArrangeTask
			{
				ID = "t1", Title = "Title", Details = "Details", CategoryName = "Work", StatusId = (int)TaskItemStatus.Blocked,
				IsImportant = true, IsUrgent = false, CreateAt = new DateTime(2026, 1, 1), StartAt = new DateTime(2026, 1, 2),
				EndAt = new DateTime(2026, 1, 3), ETA = new DateTime(2026, 1, 4), TimeStamp = new DateTime(2026, 1, 5),
				Progress = 40, ConcentrateElapsed = 1234, HealthKPI = 3,
				ChecklistItems = new List<ChecklistItem> { new ChecklistItem { ID = itemId, TaskId = "t1", Text = "step", IsChecked = true, DisplayOrder = 7 } }
			};
			var category = new Category { ID = "Work", IsDeleted = true, Timestamp = new DateTime(2026, 2, 1), ColorARGBString = "#FF0000FF" };
			var recurrence = new Recurrence { ID = "r1", TaskID = "t1", InEffect = new DateTime(2026, 3, 1), Pattern = (int)RecurrencePattern.Monthly, Timestamp = new DateTime(2026, 3, 2) };
			var tag = new TaskTag { TaskId = "t1", Tag = "home", IsDeleted = true, TimeStamp = new DateTime(2026, 4, 1) };
			var link = new ArrangeHyperlink { ID = "l1", TaskId = "t1", Url = "http://x", DisplayText = "x", DisplayOrder = 2, TimeStamp = new DateTime(2026, 5, 1) };

			var space = new ArrangeDataspace3();
			space.TaskListItems.Add(task.ToDataContract());
			space.CategoryList.Add(category.ToDataContract());
			space.RecurrenceItems.Add(recurrence.ToDataContract());
			space.TaskTags.Add(tag);
			space.Hyperlinks.Add(link);
			Assert.Equal(TaskItemStatusDataContract.Blocked, space.TaskListItems[0].Status);
			Assert.Equal("step", space.TaskListItems[0].CheckList[itemId].Text);

			var back = JsonConvert.DeserializeObject<ArrangeDataspace3>(JsonConvert.SerializeObject(space));
			var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
			Assert.Equal(JsonConvert.SerializeObject(task, settings), JsonConvert.SerializeObject(back.TaskListItems.Single().ToEntity(), settings));
			Assert.Equal(JsonConvert.SerializeObject(category), JsonConvert.SerializeObject(back.CategoryList.Single().ToEntity()));
			Assert.Equal(JsonConvert.SerializeObject(recurrence), JsonConvert.SerializeObject(back.RecurrenceItems.Single().ToEntity()));
			Assert.Equal(JsonConvert.SerializeObject(tag), JsonConvert.SerializeObject(back.TaskTags.Single()));
			Assert.Equal(JsonConvert.SerializeObject(link), JsonConvert.SerializeObject(back.Hyperlinks.Single()));
		}

		[Fact]
		public void ComparersMatchOnTheMergeKeys()
		{
			Assert.True(CategoryComparer.Instance.Value.Equals(new Category { ID = "work" }, new Category { ID = "WORK", ColorARGBString = "#1" }));
			Assert.Equal(CategoryComparer.Instance.Value.GetHashCode(new Category { ID = "work" }), CategoryComparer.Instance.Value.GetHashCode(new Category { ID = "WORK" }));
			Assert.True(RecurrenceComparer.Instance.Value.Equals(new Recurrence { ID = "r", Pattern = 1 }, new Recurrence { ID = "r", Pattern = 2 }));
			Assert.False(RecurrenceComparer.Instance.Value.Equals(new Recurrence { ID = "r" }, new Recurrence { ID = "R" }));
			var tags = new[] { new TaskTag { TaskId = "1", Tag = "a" }, new TaskTag { TaskId = "1", Tag = "a", IsDeleted = true }, new TaskTag { TaskId = "2", Tag = "a" } };
			Assert.Equal(2, tags.Distinct(TaskTagComparer.Instance).Count());
		}
	}
}
