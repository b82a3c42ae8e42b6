/*
 * A patient record with identity, demographic and creation fields, four value-object members, and
 * collections of contact entries and search-cluster entries.
 */
using System;
using System.Collections.Generic;

namespace Melteria.UserManagement.Patient;

public class PatientEntity
{
    public Guid Id { get; set; }
    /// <summary>
    /// Because Code is a string, it gets the CodeSequence default wherever ConfigureByConventionExt
    /// is applied to this entity.
    /// </summary>
    public string Code { get; set; }
    public string PlatformUniqueId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string HashedId { get; set; }
    public Gender Gender { get; set; }
    public DateTime DateOfBirth { get; set; }
    public DateTime CreationTime { get; set; }
    public bool IsVip { get; set; }
    public PatientNationalityValueObject Nationality { get; set; }
    public PatientIdentityTypeValueObject IdentityType { get; set; }
    public PatientTitleValueObject Title { get; set; }
    public PatientAddressValueObject Address { get; set; }
    /// <summary>
    /// Both collections start as empty lists, so a new patient can take entries without a null
    /// check.
    /// </summary>
    public ICollection<PatientContactInfoEntity> PatientContactInfo { get; set; } = new List<PatientContactInfoEntity>();
    public ICollection<PatientSearchClusterEntity> PatientSearchCluster { get; set; } = new List<PatientSearchClusterEntity>();
}
