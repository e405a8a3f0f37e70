// Stand-in for the workflow engine's interfaces: the members the TaskWorkflow site calls.
using System;
using System.Collections;

namespace Aspose.Workflow.Engine
{
    public interface IEngine
    {
        void Login(string userName, string password);
        IPackageAdmin PackageAdmin { get; }
        IInstanceAdmin InstanceAdmin { get; }
        IUserGroupManager UserGroupManager { get; }
        IWorklist Worklist { get; }
    }

    public interface IPackageAdmin
    {
        IPackage[] GetAllPackages();
        IPackage GetPackage(string packageId);
        void RemovePackage(IPackage package);
    }

    public interface IPackage
    {
        string Id { get; }
        string Version { get; }
        IProcess[] GetAllProcesses();
    }

    public interface IProcess
    {
        string Id { get; }
        string PackageId { get; }
        string PackageVersion { get; }
        string Category { get; }
        string Description { get; }
        bool Enabled { get; }
    }

    public interface IInstanceAdmin
    {
        IProcessInstance[] GetProcessInstanceList(string packageId, string processId, bool activeOnly);
        IProcessInstance CreateProcessInstance(string packageId, string processId);
        void PurgeProcessInstances(string packageId, string processId, bool force);
        void RemoveProcessInstance(string instanceId, bool force);
        IProcessInstance GetProcessInstance(string instanceId);
    }

    public interface IProcessInstance
    {
        string Id { get; }
        string PackageId { get; }
        string ProcessId { get; }
        bool IsStopped { get; }
        IDictionary Variables { get; }
    }

    public interface IUserGroupManager
    {
        string[] GetAllUserNames();
        IUser GetUser(string userName);
    }

    public interface IUser
    {
        string Name { get; }
        string FirstName { get; }
        string LastName { get; }
        string Email { get; }
    }

    public interface IWorklist
    {
        ITask[] GetAllTasks();
        void AcceptTask(string taskId);
        void ReleaseTask(string taskId);
        bool IsTaskAccepted(string taskId);
        void CompleteTask(string taskId, IDictionary variables);
    }

    public interface ITask
    {
        string Id { get; }
        string Name { get; }
        string State { get; }
        DateTime LastStateChangeTime { get; }
        string InstanceId { get; }
    }
}
