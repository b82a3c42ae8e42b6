/*
 * A referring physician, known here by Id, with address, coverage-plan and responsible-sales
 * values, plus collections of contact rows and search-cluster rows.
 */
using System;
using System.Collections.Generic;
using gardenor.lims.adminpanel.Doctor;

namespace Melteria.UserManagement.ReferringPhysician;

public class ReferringPhysicianEntity
{
    public Guid Id { get; set; }
    public ReferringPhysicianAddressValueObject Address { get; set; }
    public ReferringPhysicianCoveragePlanValueObject CoveragePlan { get; set; }
    public ReferringPhysicianResponsibleSalesValueObject ResponsibleSales { get; set; }
    /// <summary>
    /// Both collections begin as empty lists, so they are never null on a new instance.
    /// </summary>
    public ICollection<ReferringPhysicianContactInfoEntity> ReferringPhysicianContactInfo { get; set; } = new List<ReferringPhysicianContactInfoEntity>();
    public ICollection<ReferringPhysicianSearchClusterEntity> ReferringPhysicianSearchCluster { get; set; } = new List<ReferringPhysicianSearchClusterEntity>();
}
