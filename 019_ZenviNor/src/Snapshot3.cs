/*
 * Builds immutable snapshots of a weight, two Vector3D2 values and five strings. The nested
 * builder is filled through setters, and Build passes its current values to the private
 * constructor. That constructor also records the creation time in UTC. One builder can be reused,
 * and each Build makes a new snapshot with its own timestamp.
 */
using System;

internal sealed class Snapshot3
{
    /// <summary>
    /// Mutable holder whose fields start at their defaults, except weight. No setter checks its
    /// value, so nulls pass through to the snapshot.
    /// </summary>
    internal sealed class SnapshotBuilder
    {
        private double weight;

        private Vector3D2 primary;

        private Vector3D2 secondary;

        private string name;

        private string label;

        private string title;

        private string description;

        private string tag;

        public SnapshotBuilder()
        {
            // Weight starts at 1.0 so that a snapshot built without SetWeight gets 1.0, not 0.
            weight = 1.0;
        }

        internal double GetWeight()
        {
            return weight;
        }

        internal void SetWeight(double value)
        {
            weight = value;
        }

        internal Vector3D2 GetPrimary()
        {
            return primary;
        }

        internal void SetPrimary(Vector3D2 value)
        {
            primary = value;
        }

        internal Vector3D2 GetSecondary()
        {
            return secondary;
        }

        internal void SetSecondary(Vector3D2 value)
        {
            secondary = value;
        }

        internal string GetName()
        {
            return name;
        }

        internal void SetName(string value)
        {
            name = value;
        }

        internal string GetLabel()
        {
            return label;
        }

        internal void SetLabel(string value)
        {
            label = value;
        }

        internal string GetTitle()
        {
            return title;
        }

        internal void SetTitle(string value)
        {
            title = value;
        }

        internal string GetDescription()
        {
            return description;
        }

        internal void SetDescription(string value)
        {
            description = value;
        }

        internal string GetTag()
        {
            return tag;
        }

        internal void SetTag(string value)
        {
            tag = value;
        }

        internal Snapshot3 Build()
        {
            // Values are read at call time. Setter calls made afterwards change the weight and
            // strings only of later builds, not of this snapshot.
            double builtWeight = GetWeight();
            Vector3D2 builtPrimary = GetPrimary();
            Vector3D2 builtSecondary = GetSecondary();
            string builtName = GetName();
            return new Snapshot3(builtWeight, builtPrimary, builtSecondary, builtName, GetLabel(), GetTitle(), GetDescription(), GetTag());
        }
    }

    private readonly double weight;

    private readonly Vector3D2 primary;

    private readonly Vector3D2 secondary;

    private readonly string name;

    private readonly string label;

    private readonly string title;

    /// <summary>
    /// The builder does not supply this field. It is fixed once in the constructor.
    /// </summary>
    private readonly DateTime createdUtc;

    private readonly string description;

    private readonly string tag;

    /// <summary>
    /// Private, so instances come only from code inside Snapshot3, such as SnapshotBuilder.Build.
    /// </summary>
    private Snapshot3(double weight, Vector3D2 primary, Vector3D2 secondary, string name, string label, string title, string description, string tag)
    {
        this.weight = weight;
        this.primary = primary;
        this.secondary = secondary;
        this.name = name;
        this.label = label;
        this.title = title;
        // Stamped when Build runs, not when the builder was created or filled. Two builds from one
        // builder therefore get separate times.
        createdUtc = DateTime.UtcNow;
        this.description = description;
        this.tag = tag;
    }

    internal double GetWeight()
    {
        return weight;
    }

    internal Vector3D2 GetPrimary()
    {
        return primary;
    }

    internal Vector3D2 GetSecondary()
    {
        return secondary;
    }

    internal string GetName()
    {
        return name;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal string GetTitle()
    {
        return title;
    }

    internal DateTime GetCreatedUtc()
    {
        return createdUtc;
    }

    internal string GetDescription()
    {
        return description;
    }

    internal string GetTag()
    {
        return tag;
    }
}
