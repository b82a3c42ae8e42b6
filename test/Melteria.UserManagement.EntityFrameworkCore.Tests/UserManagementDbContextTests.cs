/*
 * Round-trips one instance of each aggregate through the user-management DbContext: a referring
 * physician with contact info and a search cluster, a performing physician whose modality-group
 * and service calculations each own a list of value objects, a local user, and a patient with
 * nationality, identity, contact and search cluster. Everything is saved through one context and
 * read through a new one, so the asserts check what the database returned, not tracked objects.
 */
using System;
using System.Linq;
using Melteria.UserManagement.Patient;
using Melteria.UserManagement.PerformingPhysician;
using Melteria.UserManagement.ReferringPhysician;
using Melteria.UserManagement.UserStorage;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Melteria.UserManagement.EntityFrameworkCore;

public class UserManagementDbContextTests : UserManagementTestBase
{
    [Fact]
    public void Saves_and_reads_back_each_aggregate()
    {
        var referringPhysician = new ReferringPhysicianEntity();
        referringPhysician.ReferringPhysicianContactInfo.Add(new ReferringPhysicianContactInfoEntity());
        referringPhysician.ReferringPhysicianSearchCluster.Add(new ReferringPhysicianSearchClusterEntity());

        var performingPhysician = new PerformingPhysicianEntity();
        // The performing physician is read back without Include, so these calculations and their
        // value-object lists return only if the model loads them with it.
        performingPhysician.ModalityGroups.Add(new PerformingPhysicianModalityGroupCalculationEntity
        {
            CalculatedValue = 12.5m,
            IsPercentage = true,
            ModalityGroups =
            {
                new ModalityGroupValueObject { ModalityGroupId = Guid.NewGuid(), ModalityGroupName = "CT" },
                new ModalityGroupValueObject { ModalityGroupId = Guid.NewGuid(), ModalityGroupName = "MRI" }
            }
        });
        performingPhysician.Services.Add(new PerformingPhysicianServiceCalculationEntity
        {
            CalculatedValue = 40m,
            Services =
            {
                new ServiceValueObject { ServiceId = Guid.NewGuid(), ServiceName = "Chest X-ray" },
                new ServiceValueObject { ServiceId = Guid.NewGuid(), ServiceName = "Knee MRI" }
            }
        });

        var localUser = new LocalUserEntity();

        // Code is left null, so the column default takes nextval of CodeSequence as text; on a
        // fresh database the first value is 1, giving "1".
        var patient = new PatientEntity
        {
            FirstName = "Mona",
            DateOfBirth = new DateTime(1985, 4, 2, 0, 0, 0, DateTimeKind.Utc),
            CreationTime = DateTime.UtcNow,
            Nationality = new PatientNationalityValueObject { NationalityName = "Egyptian" },
            IdentityType = new PatientIdentityTypeValueObject { IdentityTypeName = "NationalId", IdentityTypeValue = "28504021234567" },
            PatientContactInfo = { new PatientContactInfoEntity { ContactInfoId = ContactInfoType.Phone, Value = "+201001234567" } },
            PatientSearchCluster = { new PatientSearchClusterEntity() }
        };

        // One AddRange call adds the four roots and their child objects in a single SaveChanges.
        Save(referringPhysician, performingPhysician, localUser, patient);

        using var dbContext = NewDbContext();

        // Both collections need Include here; without it they would come back empty.
        var readReferringPhysician = dbContext.ReferringPhysicianEntity
            .Include(x => x.ReferringPhysicianContactInfo)
            .Include(x => x.ReferringPhysicianSearchCluster)
            .Single();
        Assert.Equal(referringPhysician.Id, readReferringPhysician.Id);
        Assert.Single(readReferringPhysician.ReferringPhysicianContactInfo);
        Assert.Single(readReferringPhysician.ReferringPhysicianSearchCluster);

        var readPerformingPhysician = dbContext.PerformingPhysicianEntity.Single();
        var modalityGroupCalculation = Assert.Single(readPerformingPhysician.ModalityGroups);
        Assert.Equal(12.5m, modalityGroupCalculation.CalculatedValue);
        Assert.True(modalityGroupCalculation.IsPercentage);
        // Sorted, since the database doesn't fix the order of collection rows.
        Assert.Equal(new[] { "CT", "MRI" }, modalityGroupCalculation.ModalityGroups.Select(x => x.ModalityGroupName).Order());
        var serviceCalculation = Assert.Single(readPerformingPhysician.Services);
        Assert.Equal(new[] { "Chest X-ray", "Knee MRI" }, serviceCalculation.Services.Select(x => x.ServiceName).Order());

        Assert.Equal(localUser.Id, dbContext.UserStorageEntity.Single().Id);

        var readPatient = dbContext.PatientEntity
            .Include(x => x.PatientContactInfo)
            .Include(x => x.PatientSearchCluster)
            .Single();
        Assert.Equal("1", readPatient.Code);
        Assert.Equal("Egyptian", readPatient.Nationality.NationalityName);
        Assert.Equal("28504021234567", readPatient.IdentityType.IdentityTypeValue);
        Assert.Equal("+201001234567", Assert.Single(readPatient.PatientContactInfo).Value);
        Assert.Single(readPatient.PatientSearchCluster);

        // Saving entities alone must leave the incoming and outgoing event sets empty.
        Assert.Empty(dbContext.IncomingEvents);
        Assert.Empty(dbContext.OutgoingEvents);
    }
}
