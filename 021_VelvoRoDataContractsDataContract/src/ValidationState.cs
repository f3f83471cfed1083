namespace VelvoRo.DataContracts.DataContracts_
{
    /// <summary>
    /// Result of the solution validation, handed on as its int value.
    /// </summary>
    public enum ValidationState
    {
        ValidationOk,
        FukNotSupported,
        WorkflownotAvailable,
        ValidationNotImplementedYet
    }
}
