/*
 * Holds only a Guid key; tests read it through UserStorageEntity.
 */
using System;

namespace Melteria.UserManagement.UserStorage;

public class LocalUserEntity
{
    public Guid Id { get; set; }
}
