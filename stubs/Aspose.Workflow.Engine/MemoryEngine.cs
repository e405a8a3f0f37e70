// Stand-in for the workflow engine itself: keeps users, packages, processes, instances and tasks in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;

namespace Aspose.Workflow.Engine
{
    // One engine object answers as package admin, instance admin, user manager and worklist.
    internal class MemoryEngine : IEngine, IPackageAdmin, IInstanceAdmin, IUserGroupManager, IWorklist
    {
        private readonly List<User> users = new List<User>();
        private readonly List<Package> packages = new List<Package>();
        private readonly List<ProcessInstance> instances = new List<ProcessInstance>();
        private readonly List<Task> tasks = new List<Task>();
        private int lastInstance;
        private int lastTask;
        private string currentUser;

        // <workflow><user name password firstName lastName email/>
        //   <package id version><process id category description enabled><variable name value/><activity name/></process></package></workflow>
        public MemoryEngine(XmlElement conf)
        {
            foreach (XmlElement u in conf.SelectNodes("user"))
            {
                users.Add(new User(u.GetAttribute("name"), u.GetAttribute("password"), u.GetAttribute("firstName"),
                    u.GetAttribute("lastName"), u.GetAttribute("email")));
            }
            foreach (XmlElement p in conf.SelectNodes("package"))
            {
                Package package = new Package(p.GetAttribute("id"), p.GetAttribute("version"));
                foreach (XmlElement pr in p.SelectNodes("process"))
                {
                    Process process = new Process(package, pr.GetAttribute("id"), pr.GetAttribute("category"),
                        pr.GetAttribute("description"), pr.GetAttribute("enabled") != "false");
                    foreach (XmlElement v in pr.SelectNodes("variable"))
                    {
                        process.Variables[v.GetAttribute("name")] = v.GetAttribute("value");
                    }
                    foreach (XmlElement a in pr.SelectNodes("activity"))
                    {
                        process.Activities.Add(a.GetAttribute("name"));
                    }
                    package.Processes.Add(process);
                }
                packages.Add(package);
            }
        }

        public void Login(string userName, string password)
        {
            User user = users.Find(u => u.Name == userName);
            if (user == null || user.Password != password)
            {
                throw new AsposeWorkflowException("Login failed for user " + userName);
            }
            currentUser = userName;
        }

        public IPackageAdmin PackageAdmin { get { return this; } }
        public IInstanceAdmin InstanceAdmin { get { return this; } }
        public IUserGroupManager UserGroupManager { get { return this; } }
        public IWorklist Worklist { get { return this; } }

        // Package admin

        public IPackage[] GetAllPackages()
        {
            return packages.ToArray();
        }

        public IPackage GetPackage(string packageId)
        {
            Package package = packages.Find(p => p.Id == packageId);
            if (package == null)
            {
                throw new AsposeWorkflowException("Package " + packageId + " not found");
            }
            return package;
        }

        // Closes the package: its instances and their tasks go with it.
        public void RemovePackage(IPackage package)
        {
            packages.Remove((Package)package);
            foreach (ProcessInstance instance in instances.FindAll(i => i.PackageId == package.Id))
            {
                Remove(instance);
            }
        }

        // Instance admin

        public IProcessInstance[] GetProcessInstanceList(string packageId, string processId, bool activeOnly)
        {
            return instances.FindAll(i => i.PackageId == packageId && i.ProcessId == processId && !(activeOnly && i.IsStopped)).ToArray();
        }

        // Starts an instance with the process's variables at its first activity.
        public IProcessInstance CreateProcessInstance(string packageId, string processId)
        {
            Process process = ((Package)GetPackage(packageId)).Processes.Find(p => p.Id == processId);
            if (process == null)
            {
                throw new AsposeWorkflowException("Process " + processId + " not found in package " + packageId);
            }
            if (!process.Enabled)
            {
                throw new AsposeWorkflowException("Process " + processId + " is disabled");
            }
            ProcessInstance instance = new ProcessInstance("I" + (++lastInstance), process);
            instances.Add(instance);
            Advance(instance);
            return instance;
        }

        // Removes the process's stopped instances, and its running ones too when forced.
        public void PurgeProcessInstances(string packageId, string processId, bool force)
        {
            foreach (ProcessInstance instance in instances.FindAll(i => i.PackageId == packageId && i.ProcessId == processId))
            {
                if (force || instance.IsStopped)
                {
                    Remove(instance);
                }
            }
        }

        public void RemoveProcessInstance(string instanceId, bool force)
        {
            ProcessInstance instance = (ProcessInstance)GetProcessInstance(instanceId);
            if (!force && !instance.IsStopped)
            {
                throw new AsposeWorkflowException("The instance:" + instanceId + " is running");
            }
            Remove(instance);
        }

        public IProcessInstance GetProcessInstance(string instanceId)
        {
            ProcessInstance instance = instances.Find(i => i.Id == instanceId);
            if (instance == null)
            {
                throw new AsposeWorkflowException("Process instance " + instanceId + " not found");
            }
            return instance;
        }

        private void Remove(ProcessInstance instance)
        {
            instances.Remove(instance);
            tasks.RemoveAll(t => t.InstanceId == instance.Id);
        }

        // Gives the instance a task for its next activity, or stops it after the last one.
        private void Advance(ProcessInstance instance)
        {
            if (instance.Step < instance.Process.Activities.Count)
            {
                tasks.Add(new Task("T" + (++lastTask), instance.Process.Activities[instance.Step], instance.Id));
                instance.Step++;
            }
            else
            {
                instance.IsStopped = true;
            }
        }

        // Users

        public string[] GetAllUserNames()
        {
            return users.ConvertAll(u => u.Name).ToArray();
        }

        public IUser GetUser(string userName)
        {
            User user = users.Find(u => u.Name == userName);
            if (user == null)
            {
                throw new AsposeWorkflowException("User " + userName + " not found");
            }
            return user;
        }

        // Worklist: the open and accepted tasks.

        public ITask[] GetAllTasks()
        {
            return tasks.ToArray();
        }

        public void AcceptTask(string taskId)
        {
            Task task = FindTask(taskId);
            if (task.AcceptedBy != null)
            {
                throw new AsposeWorkflowException("The task:" + taskId + " is already accepted by " + task.AcceptedBy);
            }
            task.AcceptedBy = currentUser;
            task.SetState("accepted");
        }

        public void ReleaseTask(string taskId)
        {
            Task task = FindTask(taskId);
            if (!IsTaskAccepted(taskId))
            {
                throw new AsposeWorkflowException("The task:" + taskId + " is not accepted by current user");
            }
            task.AcceptedBy = null;
            task.SetState("open");
        }

        public bool IsTaskAccepted(string taskId)
        {
            return FindTask(taskId).AcceptedBy == currentUser;
        }

        // Writes the given values into the instance's variables, closes the task and moves the instance on.
        public void CompleteTask(string taskId, IDictionary variables)
        {
            Task task = FindTask(taskId);
            if (!IsTaskAccepted(taskId))
            {
                throw new AsposeWorkflowException("The task:" + taskId + " is not accepted by current user");
            }
            ProcessInstance instance = (ProcessInstance)GetProcessInstance(task.InstanceId);
            foreach (DictionaryEntry kv in variables)
            {
                instance.Variables[kv.Key] = kv.Value;
            }
            tasks.Remove(task);
            Advance(instance);
        }

        private Task FindTask(string taskId)
        {
            Task task = tasks.Find(t => t.Id == taskId);
            if (task == null)
            {
                throw new AsposeWorkflowException("Task " + taskId + " not found");
            }
            return task;
        }

        private class User : IUser
        {
            public User(string name, string password, string firstName, string lastName, string email)
            {
                Name = name; Password = password; FirstName = firstName; LastName = lastName; Email = email;
            }
            public string Name { get; }
            public string Password { get; }
            public string FirstName { get; }
            public string LastName { get; }
            public string Email { get; }
        }

        private class Package : IPackage
        {
            public readonly List<Process> Processes = new List<Process>();
            public Package(string id, string version) { Id = id; Version = version; }
            public string Id { get; }
            public string Version { get; }
            public IProcess[] GetAllProcesses() { return Processes.ToArray(); }
        }

        private class Process : IProcess
        {
            public readonly OrderedDictionary Variables = new OrderedDictionary();
            public readonly List<string> Activities = new List<string>();
            public Process(Package package, string id, string category, string description, bool enabled)
            {
                PackageId = package.Id; PackageVersion = package.Version; Id = id; Category = category; Description = description; Enabled = enabled;
            }
            public string Id { get; }
            public string PackageId { get; }
            public string PackageVersion { get; }
            public string Category { get; }
            public string Description { get; }
            public bool Enabled { get; }
        }

        private class ProcessInstance : IProcessInstance
        {
            public readonly Process Process;
            public int Step;
            private readonly OrderedDictionary variables = new OrderedDictionary();
            public ProcessInstance(string id, Process process)
            {
                Id = id; Process = process;
                foreach (DictionaryEntry kv in process.Variables)
                {
                    variables[kv.Key] = kv.Value;
                }
            }
            public string Id { get; }
            public string PackageId { get { return Process.PackageId; } }
            public string ProcessId { get { return Process.Id; } }
            public bool IsStopped { get; set; }
            public IDictionary Variables { get { return variables; } }
        }

        private class Task : ITask
        {
            public string AcceptedBy;
            public Task(string id, string name, string instanceId)
            {
                Id = id; Name = name; InstanceId = instanceId; SetState("open");
            }
            public string Id { get; }
            public string Name { get; }
            public string State { get; private set; }
            public DateTime LastStateChangeTime { get; private set; }
            public string InstanceId { get; }
            public void SetState(string state) { State = state; LastStateChangeTime = DateTime.Now; }
        }
    }
}
