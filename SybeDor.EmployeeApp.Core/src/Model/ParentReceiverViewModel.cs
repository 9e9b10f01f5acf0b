/*
 * Represents one parent of a group member as a separate selectable receiver, with a server flag
 * telling that the parent has not activated the app. GroupReceiverViewModel calls MapToViewModels
 * and Clone for each member's parents.
 */
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class ParentReceiverViewModel : System.ICloneable
    {
        public int ParentId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool IsSelected { get; set; }
        public bool AppNotActivated { get; set; }

        /// <summary>
        /// Orders parents by last name, then first name; each parent starts unselected.
        /// </summary>
        public static List<ParentReceiverViewModel> MapToViewModels(List<ParentReceiverDto> parents)
        {
            return parents.Select(MapToViewModel)
                          .OrderBy(x => x.LastName)
                          .ThenBy(x => x.FirstName)
                          .ToList();
        }

        private static ParentReceiverViewModel MapToViewModel(ParentReceiverDto parentReceiverDto)
        {
            return new ParentReceiverViewModel
            {
                AppNotActivated = parentReceiverDto.AppNotActivated,
                FirstName = parentReceiverDto.FirstName,
                LastName = parentReceiverDto.LastName,
                ParentId = parentReceiverDto.ParentId
            };
        }

        /// <summary>
        /// Copies every field, IsSelected included, so a cloned receiver list keeps the current
        /// choices.
        /// </summary>
        public object Clone()
        {
            return new ParentReceiverViewModel
            {
                AppNotActivated = AppNotActivated,
                FirstName = FirstName,
                IsSelected = IsSelected,
                LastName = LastName,
                ParentId = ParentId
            }; 
        }
    }
}
