/*
 * Helps compose a group message. AddSelectedGroupReceivers stores each chosen group and its edited
 * receiver list in collections the caller owns. GetGroupMessageReceivers then flattens every
 * stored list into one map from member ids to selected parent ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Core.Helpers
{
    public static class MessageHelper
    {
        /// <summary>
        /// Gets the receivers id for the group message.
        /// </summary>
        /// <returns>
        /// Dictionary, where the key is the member id and the values are the ids of the selected parents of this member.
        /// A selected member who is not a pupil is added with an empty list, unless group messages are selected.
        /// </returns>
        public static Dictionary<int, List<int>> GetGroupMessageReceivers(Dictionary<Guid, List<GroupReceiverViewModel>> receiversDictionary, 
                                                                          bool areGroupMessagesSelected = false)
        {
            var result = new Dictionary<int, List<int>>();

            // The ContainsKey checks give each member one entry, and whichever list is met first
            // wins. Example: a pupil 4 with parents 7 and 9 picked gives 4 mapped to [7, 9]. A
            // selected pupil with no parents picked gives no entry at all.
            foreach (var groupReceivers in receiversDictionary.Values)
            {
                foreach (var receiver in groupReceivers)
                {
                    // Parents count even when the member's own IsSelected is false.
                    var selectedParents = receiver.Parents.Where(x => x.IsSelected).ToList();
                    if (selectedParents.Any() && !result.ContainsKey(receiver.MemberId))
                    {
                        result.Add(receiver.MemberId, selectedParents.Select(x => x.ParentId).ToList());
                    }

                    if (receiver.MemberRole != enumGroupMemberRole.Pupil && receiver.IsSelected && !areGroupMessagesSelected
                        && !result.ContainsKey(receiver.MemberId))
                    {
                        result.Add(receiver.MemberId, new List<int>());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Static and not readonly, so one change affects every caller.
        /// </summary>
        public static int MaxGroupsCount = 5;

        /// <summary>
        /// A group's first selection adds it with its count as given. For a group already chosen,
        /// it recounts every selected parent plus every selected member that has no parents.
        /// Example: two of a pupil's three parents picked and a selected parentless employee give
        /// 3. The receivers list is stored by reference and replaces any earlier list.
        /// </summary>
        public static void AddSelectedGroupReceivers(List<GroupSelectionViewModel> selectedGroups, 
                                                     Dictionary<Guid, List<GroupReceiverViewModel>> receiversDictionary, 
                                                     GroupSelectionViewModel selectedGroup, List<GroupReceiverViewModel> receivers)
        {
            if (!selectedGroups.Any(x => x.GroupId == selectedGroup.GroupId))
            {
                selectedGroups.Add(selectedGroup);
            }
            else
            {
                selectedGroups.First(x => x.GroupId == selectedGroup.GroupId)
                              .SelectedReceiversCount = receivers.SelectMany(x => x.Parents)
                                                                 .Count(x => x.IsSelected) + receivers.Count(x => x.IsSelected && !x.Parents.Any());
            }

            if (receiversDictionary.ContainsKey(selectedGroup.GroupId))
            {
                receiversDictionary[selectedGroup.GroupId] = receivers;
            }
            else
            {
                receiversDictionary.Add(selectedGroup.GroupId, receivers);
            }
        }
    }
}
