namespace VelvoRo.DataContracts.DataContracts_
{
    /// <summary>
    /// Workflow of the Global Community Solutions, as stored in the registry value GCS.
    /// </summary>
    public enum WorkflowGcs
    {
        ChangeRequest,
        Problem
    }
}
