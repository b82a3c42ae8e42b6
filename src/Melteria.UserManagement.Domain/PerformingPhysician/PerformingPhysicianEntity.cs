/*
 * A performing physician, known here only by Id, with four collections: contact rows,
 * search-cluster rows, modality-group calculations and service calculations.
 */
using System;
using System.Collections.Generic;

namespace Melteria.UserManagement.PerformingPhysician;

public class PerformingPhysicianEntity
{
    public Guid Id { get; set; }
    /// <summary>
    /// All four collections start as empty lists, so a new physician needs no null checks before
    /// entries are added.
    /// </summary>
    public ICollection<PerformingPhysicianContactInfoEntity> PerformingPhysicianContactInfo { get; set; } = new List<PerformingPhysicianContactInfoEntity>();
    public ICollection<PerformingPhysicianSearchClusterEntity> PerformingPhysicianSearchCluster { get; set; } = new List<PerformingPhysicianSearchClusterEntity>();
    public ICollection<PerformingPhysicianModalityGroupCalculationEntity> ModalityGroups { get; set; } = new List<PerformingPhysicianModalityGroupCalculationEntity>();
    public ICollection<PerformingPhysicianServiceCalculationEntity> Services { get; set; } = new List<PerformingPhysicianServiceCalculationEntity>();
}
