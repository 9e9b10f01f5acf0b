/*
 * Group messages: the receivers map and the receiver count that MessageHelper builds, and the
 * view-model mappings that feed them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Helpers;
using SybeDor.EmployeeApp.Core.Model;
using Xunit;

namespace SybeDor.Tests.Core
{
    public class MessageTests
    {
        /// <summary>
        /// Builds a member with its role and selection, plus one parent for each (id, selected)
        /// pair, so a case can spell out a receiver in one line.
        /// </summary>
        private static GroupReceiverViewModel Receiver(int id, enumGroupMemberRole role, bool selected, params (int id, bool selected)[] parents) =>
            new GroupReceiverViewModel
            {
                MemberId = id, MemberRole = role, IsSelected = selected,
                Parents = parents.Select(p => new ParentReceiverViewModel { ParentId = p.id, IsSelected = p.selected }).ToList()
            };

        [Theory]
        [InlineData(false, "4:7,9|5:|8:11")]
        [InlineData(true, "4:7,9|8:11")]
        public void ReceiversMapMembersToTheirSelectedParents(bool groupMessages, string expected)
        {
            // Member 4 appears in both groups, once with parents 7 and 9 selected and once with
            // parent 12.
            var receivers = new Dictionary<Guid, List<GroupReceiverViewModel>>
            {
                [Guid.NewGuid()] = new List<GroupReceiverViewModel>
                {
                    Receiver(4, enumGroupMemberRole.Pupil, true, (7, true), (8, false), (9, true)),
                    Receiver(5, enumGroupMemberRole.Employee, true),
                    Receiver(6, enumGroupMemberRole.Pupil, true),
                    Receiver(8, enumGroupMemberRole.Pupil, false, (11, true)),
                },
                [Guid.NewGuid()] = new List<GroupReceiverViewModel> { Receiver(4, enumGroupMemberRole.Pupil, true, (12, true)) }
            };

            // Without group messages: 4 keeps only its selected parents 7 and 9; employee 5 maps
            // to an empty list; pupil 6 has no parents and is left out; unselected pupil 8 still
            // appears through its selected parent 11; and 4's second entry does not add 12. With
            // group messages, employee 5 is dropped.
            var map = MessageHelper.GetGroupMessageReceivers(receivers, groupMessages);

            // The joined string also checks that the map's order follows the order in which
            // members were first met.
            Assert.Equal(expected, string.Join("|", map.Select(x => x.Key + ":" + string.Join(",", x.Value))));
        }

        [Fact]
        public void ReAddingAGroupRecountsItsSelectedReceivers()
        {
            var group = new GroupSelectionViewModel { GroupId = Guid.NewGuid(), SelectedReceiversCount = 10 };
            var groups = new List<GroupSelectionViewModel>();
            var receivers = new Dictionary<Guid, List<GroupReceiverViewModel>>();
            var first = new List<GroupReceiverViewModel> { Receiver(1, enumGroupMemberRole.Pupil, true) };

            // The first add keeps the count already set on the model, 10, and stores the given
            // list itself rather than a copy.
            MessageHelper.AddSelectedGroupReceivers(groups, receivers, group, first);
            Assert.Equal(10, groups.Single().SelectedReceiversCount);
            Assert.Same(first, receivers[group.GroupId]);

            var edited = new List<GroupReceiverViewModel>
            {
                Receiver(1, enumGroupMemberRole.Pupil, false, (7, true), (8, false), (9, true)),
                Receiver(2, enumGroupMemberRole.Employee, true),
                Receiver(3, enumGroupMemberRole.Employee, false),
            };
            // A new model with the same GroupId still leaves only one group, which now carries the
            // recount.
            MessageHelper.AddSelectedGroupReceivers(groups, receivers,
                new GroupSelectionViewModel { GroupId = group.GroupId }, edited);

            // The recount is 3: member 1 is unselected but brings its selected parents 7 and 9,
            // employee 2 is selected, and employee 3 adds nothing.
            Assert.Equal(3, groups.Single().SelectedReceiversCount);
            Assert.Same(edited, receivers[group.GroupId]);
        }

        [Fact]
        public void GroupReceiversAreSortedWithTheirParentsAndCloneDeeply()
        {
            var receivers = GroupReceiverViewModel.MapToViewModels(new List<GroupReceiverDto>
            {
                new GroupReceiverDto { Id = 2, FirstName = "Ola", LastName = "Nordmann", MemberRole = enumGroupMemberRole.Pupil,
                    Parents = new List<ParentReceiverDto>
                    {
                        new ParentReceiverDto { ParentId = 21, FirstName = "Kari", LastName = "Nordmann", AppNotActivated = true },
                        new ParentReceiverDto { ParentId = 22, FirstName = "Anne", LastName = "Nordmann" },
                        new ParentReceiverDto { ParentId = 23, FirstName = "Per", LastName = "Hansen" },
                    } },
                new GroupReceiverDto { Id = 1, FirstName = "Anna", LastName = "Nordmann", MemberRole = enumGroupMemberRole.Employee },
                new GroupReceiverDto { Id = 3, FirstName = "Bo", LastName = "Berg", MemberRole = enumGroupMemberRole.Responsible },
            });

            // The expected order of members here, and of parents below, fits sorting by last name
            // and then first name.
            Assert.Equal(new[] { 3, 1, 2 }, receivers.Select(x => x.MemberId));
            // A DTO with no parents maps to an empty list, not null.
            Assert.Empty(receivers[1].Parents);
            var parents = receivers[2].Parents;
            Assert.Equal(new[] { 23, 22, 21 }, parents.Select(x => x.ParentId));
            Assert.True(parents[2].AppNotActivated);
            // Mapped parents all start unselected, whatever else the DTO carries.
            Assert.DoesNotContain(parents, x => x.IsSelected);

            parents[0].IsSelected = true;
            // The clone is taken after a parent was selected, so the selection is copied, while
            // the later change to the copy leaves the original parent as it was.
            var copy = (GroupReceiverViewModel)receivers[2].Clone();
            Assert.True(copy.Parents[0].IsSelected);
            copy.Parents[0].IsSelected = false;
            Assert.True(parents[0].IsSelected);
        }

        [Theory]
        [InlineData(enumGroupMemberRole.Employee, "Employee")]
        [InlineData(enumGroupMemberRole.Parent, "Parent")]
        [InlineData(enumGroupMemberRole.Responsible, "Pupil")]
        public void MemberRoleHasAText(enumGroupMemberRole role, string text)
        {
            // The Responsible role shows the pupil text, not a text of its own.
            using (DeviceStorage.UseCulture("en-US"))
                Assert.Equal(text, new GroupReceiverViewModel { MemberRole = role }.MemberRoleString);
        }
    }
}
