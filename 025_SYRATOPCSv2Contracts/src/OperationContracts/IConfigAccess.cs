/*
 * Contract that gives the server's base address as a Uri.
 */
using System;

namespace SYRATO.PCSv2.OperationContracts
{
    public interface IConfigAccess
    {
        Uri ServerAddress { get; }
    }
}
