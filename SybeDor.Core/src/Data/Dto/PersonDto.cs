/*
 * Guid id and name shared by person DTOs. The derived type adds email and mobile phone number.
 */
using System;

namespace SybeDor.Core.Data.Dto
{
    public abstract class PersonBaseDto
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class PersonDto : PersonBaseDto
    {
        public string Email { get; set; }
        public string MobilePhoneNumber { get; set; }
    }
}
