/*
 * Checks the module registry and the entity cache under the data written by Ui.Run. Events and
 * actions sent to one module's PrimaryName must reach only that module and stop once removed. The
 * cache must show each user only the contacts and companies that user owns, while categories,
 * users and projects carry no owner filter.
 */
using System.Collections.Generic;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Main.BusinessPanel;
using PELDEBEX.ServerCluster.Object;

using Xunit;

namespace PELDEBEX.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void RegistryEventsAndActionsReachOnlyTheirModule()
        {
            Ui.Run(() =>
            {
                // An unknown module name fails with KeyNotFoundException rather than answering
                // null.
                Assert.Throws<KeyNotFoundException>(() => ModuleInfoCollection.InstanceOf()["Main.BusinessPanel.Modules.Unknown"]);

                using CtrlBusinessPanel first = Ui.Panel();
                using CtrlBusinessPanel second = Ui.Panel();
                // Each created module gets its own PrimaryName, which is how events and actions
                // are addressed to it.
                Assert.NotEqual(first.PrimaryName, second.PrimaryName);
                List<object> heard = [];
                first.AddSupportedEvent("Topic", (topic, sender, e) => { heard.Add(first); return null; }, false);
                second.AddSupportedEvent("Topic", (topic, sender, e) => { heard.Add(second); return null; }, false);
                // Only the first panel's handler runs, even though both panels registered the same
                // topic.
                first.RaiseSupportedEvent("Topic", null, null);
                Assert.Equal([first], heard);

                Assert.NotNull(Actions.PerformAction(ActionTopicNames.GetTabCtrlPage, first.PrimaryName, null, null));
                // An action that no module registered answers null.
                Assert.Null(Actions.PerformAction("Unknown", first.PrimaryName, null, null));
                // Removing the action from the first panel leaves the same action on the second
                // panel working.
                first.RemoveSupportedAction(ActionTopicNames.GetTabCtrlPage);
                Assert.Null(Actions.PerformAction(ActionTopicNames.GetTabCtrlPage, first.PrimaryName, null, null));
                Assert.NotNull(Actions.PerformAction(ActionTopicNames.GetTabCtrlPage, second.PrimaryName, null, null));
            });
        }

        [Fact]
        public void TheCacheShowsOwnedContactsAndCompaniesAndAllOthers()
        {
            Ui.Run(() =>
            {
                // Reload makes the cache read the file that Ui.Run has just rewritten.
                Shared.Reload();
                UserItem anna = Shared.UserDB.CurrentUser();
                // Index 1 of the user list is user 2. User 1 is the current user in Ui.Data.
                UserItem piotr = (UserItem)Shared.EntityRelationDB.GetEntities(EntityType.User, anna)[1];
                Assert.Equal(["Anna", "Piotr"], Names(EntityType.User, anna));
                // Only contacts 1, 3 and 4 have owner 1. Contact 2 belongs to user 2 and appears
                // only in that user's list.
                Assert.Equal(["Jan", "Kasia", "Marek"], Names(EntityType.Contact, anna));
                Assert.Equal(["Tomasz"], Names(EntityType.Contact, piotr));
                Assert.Equal(["Elektron"], Names(EntityType.Company, piotr));
                Assert.Equal(["Customers", "Key customers"], Names(EntityType.Category, piotr));
                // Ownership is checked against the current user 1. Company 1 is owned, contact 2
                // belongs to user 2, and company 3 is not in the data, so both of the latter
                // answer false.
                Assert.True(Shared.EntityRelationDB.IfOwnEntity(EntityType.Company, 1));
                Assert.False(Shared.EntityRelationDB.IfOwnEntity(EntityType.Contact, 2));
                Assert.False(Shared.EntityRelationDB.IfOwnEntity(EntityType.Company, 3));
                // Contact 3's parent is contact 2, which is still resolved although another user
                // owns it.
                Assert.Equal("Tomasz", ((EntityItem)Shared.EntityRelationDB.GetEntities(EntityType.Contact, anna)[1]).Parent.Name);
            });
        }

        private static IEnumerable<string> Names(EntityType type, UserItem user)
        {
            return System.Linq.Enumerable.Select(Shared.EntityRelationDB.GetEntities(type, user), entity => entity.Name);
        }
    }
}
