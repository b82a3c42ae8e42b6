/*
 * Exercises the patient streaming service on a real database: each filter alone, batched streaming
 * with resume after a given id, the mapping of stored patients to export rows, and the count
 * estimate. Each test saves patients through the base class, resolves the service from the
 * provider and compares codes after sorting, because only the resume check relies on stream order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melteria.UserManagement.Patient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Melteria.UserManagement.EntityFrameworkCore;

public class PatientStreamingServiceTests : UserManagementTestBase
{
    private IPatientStreamingService StreamingService => Provider.GetRequiredService<IPatientStreamingService>();

    /// <summary>
    /// Every date is 1 January at UTC midnight, so the From and To bounds below fall exactly on
    /// stored values.
    /// </summary>
    private static DateTime Year(int year) => new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Defaults make patients male, non-VIP, born 1980 and created 2024, so each test overrides
    /// only what it checks.
    /// </summary>
    private static PatientEntity NewPatient(string code, Gender gender = Gender.Male, bool isVip = false, int bornIn = 1980, int createdIn = 2024)
    {
        return new PatientEntity { Code = code, Gender = gender, IsVip = isVip, DateOfBirth = Year(bornIn), CreationTime = Year(createdIn) };
    }

    [Fact]
    public async Task Each_filter_keeps_the_matching_patients_and_drops_the_others()
    {
        // A and B differ on every filtered field, so each case below keeps exactly one, or both.
        Save(NewPatient("A", Gender.Male, isVip: true, bornIn: 1980, createdIn: 2024),
            NewPatient("B", Gender.Female, isVip: false, bornIn: 1995, createdIn: 2025));

        // A blank Code keeps both patients, so whitespace counts as no filter. The bounds are
        // inclusive: DateOfBirthFrom 1995 keeps B, born in 1995, and CreatedTo 2024 keeps A,
        // created in 2024.
        var cases = new (PatientStreamingFilters Filters, string[] Codes)[]
        {
            (new PatientStreamingFilters { Code = "A" }, ["A"]),
            (new PatientStreamingFilters { Code = "  " }, ["A", "B"]),
            (new PatientStreamingFilters { Gender = Gender.Female }, ["B"]),
            (new PatientStreamingFilters { IsVip = true }, ["A"]),
            (new PatientStreamingFilters { DateOfBirthFrom = Year(1995) }, ["B"]),
            (new PatientStreamingFilters { DateOfBirthTo = Year(1980) }, ["A"]),
            (new PatientStreamingFilters { CreatedFrom = Year(2025) }, ["B"]),
            (new PatientStreamingFilters { CreatedTo = Year(2024) }, ["A"])
        };

        foreach (var (filters, codes) in cases)
        {
            var streamed = await StreamingService.StreamPatientsAsync(filters).ToListAsync();
            // Sorted, since these cases don't assert stream order.
            Assert.Equal(codes, streamed.Select(p => p.Code).Order());
        }
    }

    [Fact]
    public async Task Small_batches_yield_every_match_once_and_resume_after_the_last_processed_patient()
    {
        // With batch size 2, five patients span three batches of 2, 2 and 1.
        Save(Enumerable.Range(1, 5).Select(i => NewPatient("P" + i)).ToArray<object>());

        var streamed = await StreamingService.StreamPatientsAsync(new PatientStreamingFilters(), batchSize: 2).ToListAsync();
        Assert.Equal(["P1", "P2", "P3", "P4", "P5"], streamed.Select(p => p.Code).Order());

        // Resuming after the second streamed id must yield exactly the last three, in the same
        // order, so the given patient and every patient before it in stream order are skipped.
        var resumed = await StreamingService
            .StreamPatientsAsync(new PatientStreamingFilters { LastProcessedId = streamed[1].Id }, batchSize: 2)
            .ToListAsync();
        Assert.Equal(streamed.Skip(2).Select(p => p.Id), resumed.Select(p => p.Id));
    }

    [Fact]
    public async Task Export_takes_a_phone_or_whatsapp_number_and_empty_strings_where_the_patient_has_none()
    {
        var withPhone = NewPatient("Phone", Gender.Female, isVip: true, bornIn: 1985);
        withPhone.PlatformUniqueId = "PU-1";
        withPhone.FirstName = "Mona";
        withPhone.LastName = "Adel";
        withPhone.Nationality = new PatientNationalityValueObject { NationalityName = "Egyptian" };
        withPhone.IdentityType = new PatientIdentityTypeValueObject { IdentityTypeName = "NationalId", IdentityTypeValue = "28504021234567" };
        withPhone.PatientContactInfo.Add(new PatientContactInfoEntity { ContactInfoId = ContactInfoType.Phone, Value = "+201001234567" });
        // This patient has only a WhatsApp contact; "None" has no contact, nationality or
        // identity.
        var withWhatsApp = NewPatient("WhatsApp");
        withWhatsApp.PatientContactInfo.Add(new PatientContactInfoEntity { ContactInfoId = ContactInfoType.WhatsApp, Value = "+201112223334" });
        Save(withPhone, withWhatsApp, NewPatient("None"));

        var exported = (await StreamingService.StreamPatientsAsync(new PatientStreamingFilters()).ToListAsync()).ToDictionary(p => p.Code);

        var phone = exported["Phone"];
        // Comparing tuples reports every mismatched field in one assert.
        Assert.Equal((withPhone.Id, "PU-1", "Mona", "Adel", Gender.Female, Year(1985), true),
            (phone.Id, phone.PlatformUniqueId, phone.FirstName, phone.LastName, phone.Gender, phone.DateOfBirth, phone.IsVip));
        Assert.Equal(("+201001234567", "Egyptian", "NationalId", "28504021234567"),
            (phone.PhoneNumber, phone.Nationality, phone.IdentityType, phone.IdentityValue));
        // With no phone contact, the WhatsApp number fills PhoneNumber.
        Assert.Equal("+201112223334", exported["WhatsApp"].PhoneNumber);
        var none = exported["None"];
        // Missing values are exported as empty strings, not null.
        Assert.Equal(("", "", "", ""), (none.PhoneNumber, none.Nationality, none.IdentityType, none.IdentityValue));
    }

    [Fact]
    public async Task Estimated_count_is_exact_when_filtered_and_from_table_statistics_when_not()
    {
        // Two VIP patients and one non-VIP patient.
        Save(NewPatient("A", isVip: true), NewPatient("B", isVip: true), NewPatient("C"));

        // With a filter, the count is exact: 2 of the 3 rows.
        Assert.Equal(2, await StreamingService.GetEstimatedCountAsync(new PatientStreamingFilters { IsVip = true }));
        // Without filters, the count comes from table statistics, which on this fresh,
        // never-analysed table don't reflect the three rows.
        Assert.Equal(500_000, await StreamingService.GetEstimatedCountAsync(new PatientStreamingFilters()));

        using (var dbContext = NewDbContext())
        {
            // ANALYZE refreshes PostgreSQL's statistics for the table, so the unfiltered estimate
            // then matches the 3 rows.
            dbContext.Database.ExecuteSqlRaw("ANALYZE \"PatientEntity\"");
        }

        Assert.Equal(3, await StreamingService.GetEstimatedCountAsync(new PatientStreamingFilters()));
    }
}
