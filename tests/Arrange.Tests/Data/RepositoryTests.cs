/*
 * Checks on a fresh install that CategoryRepo.RunInTransaction, taken from the service locator,
 * returns false when its action throws. It must also roll back the insert made inside that action.
 */
using Arrange.Tests.App;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using CommonServiceLocator;
using System;
using Xunit;

namespace Arrange.Tests.Data
{
    /// <summary>
    /// The repositories as DroidServiceLocator registers them, on a freshly installed app.
    /// </summary>
    [Collection("Device")]
    public class RepositoryTests
    {
        private readonly DeviceFixture _device;

        public RepositoryTests(DeviceFixture device)
        {
            _device = device;
        }

        [Fact]
        public void RunInTransactionGivesFalseAndRollsBackWhenTheActionFails()
        {
            _device.FreshInstall();
            var repo = ServiceLocator.Current.GetInstance<CategoryRepo>();

            Assert.False(repo.RunInTransaction(() =>
            {
                repo.Insert(new Category { ID = "Temp" });
                throw new InvalidOperationException();
            }));

            // Select by ID gives null for an absent row, so null here shows the Temp insert was
            // undone.
            Assert.Null(repo.Select("Temp"));
        }
    }
}
