/*
 * Represents one group member in the receiver picker, with a selection flag and the member's
 * parents as their own selectable entries. MapToViewModels turns server receivers into these
 * objects. Clone makes a deep copy, parents included, so changing flags on the copy leaves the
 * original untouched. MessageHelper later reads these flags to build the receiver map.
 */
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class GroupReceiverViewModel : System.ICloneable
    {
        public int MemberId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsSelected { get; set; }
        public enumGroupMemberRole MemberRole { get; set; }
        /// <summary>
        /// Turns the role into a translated label from AppResources; any role without its own case
        /// falls back to the pupil label.
        /// </summary>
        public string MemberRoleString
        {
            get
            {
                switch (MemberRole)
                {
                    case enumGroupMemberRole.Employee:
                        return AppResources.Role_Employee;
                    case enumGroupMemberRole.Pupil:
                        return AppResources.Role_Pupil;
                    case enumGroupMemberRole.Parent:
                        return AppResources.Role_Parent;
                    default:
                        return AppResources.Role_Pupil;
                }
            }
        }
        public List<ParentReceiverViewModel> Parents { get; set; } 

        /// <summary>
        /// Starts Parents empty, so a receiver built this way can be walked without a null check.
        /// </summary>
        public GroupReceiverViewModel()
        {
            Parents = new List<ParentReceiverViewModel>();
        }

        /// <summary>
        /// Sorts by LastName, then FirstName, with the default string comparer; a null receivers
        /// list throws an ArgumentNullException from Select.
        /// </summary>
        public static List<GroupReceiverViewModel> MapToViewModels(List<GroupReceiverDto> receivers)
        {
            return receivers.Select(MapToViewModel)
                            .OrderBy(x => x.LastName)
                            .ThenBy(x => x.FirstName)
                            .ToList();
        }

        /// <summary>
        /// A null Parents list from the server becomes an empty list, and IsSelected starts false.
        /// </summary>
        private static GroupReceiverViewModel MapToViewModel(GroupReceiverDto groupReceiverDto)
        {
            return new GroupReceiverViewModel
            {
                MemberId = groupReceiverDto.Id,
                FirstName = groupReceiverDto.FirstName,
                LastName = groupReceiverDto.LastName,
                MemberRole = groupReceiverDto.MemberRole,
                Parents = groupReceiverDto.Parents != null ? ParentReceiverViewModel.MapToViewModels(groupReceiverDto.Parents) : new List<ParentReceiverViewModel>()
            };
        }

        /// <summary>
        /// Copies each parent through its own Clone, so the copy's parent selections are
        /// independent; a null Parents list becomes empty.
        /// </summary>
        public object Clone()
        {
            return new GroupReceiverViewModel
            {
                MemberId = MemberId,
                FirstName = FirstName,
                LastName = LastName,
                MemberRole = MemberRole,
                IsSelected = IsSelected,
                Parents = Parents != null ? Parents.Select(x => (ParentReceiverViewModel)x.Clone()).ToList() : new List<ParentReceiverViewModel>()
            };
        }
    }
}
