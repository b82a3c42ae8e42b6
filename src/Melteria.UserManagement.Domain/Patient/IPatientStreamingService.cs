/*
 * Yields export rows for the patients that match the filters, with a batch size that defaults to
 * 1,000, or gives an estimated count for the same filters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melteria.UserManagement.Patient;

public interface IPatientStreamingService
{
    IAsyncEnumerable<PatientExportData> StreamPatientsAsync(
        PatientStreamingFilters filters,
        int batchSize = 1_000,
        CancellationToken cancellationToken = default);

    Task<long> GetEstimatedCountAsync(
        PatientStreamingFilters filters,
        CancellationToken cancellationToken = default);
}
