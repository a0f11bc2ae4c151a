// Stand-in for the attributes of SQLite.Net-PCL and SQLiteNetExtensions: the ones the model classes
// use, read by SQLiteConnection and the extension methods beside this file.
using System;

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute { }
}

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        All = 7
    }

    /// <summary>
    /// A property that holds related rows rather than a column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class RelationshipAttribute : Attribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// A key column that holds the primary key of a row of ForeignType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType) { ForeignType = foreignType; }
        public Type ForeignType { get; private set; }
    }

    /// <summary>
    /// The row that the key property ForeignKey points to.
    /// </summary>
    public class ManyToOneAttribute : RelationshipAttribute
    {
        public ManyToOneAttribute(string foreignKey = "", string inverseProperty = "") { ForeignKey = foreignKey; }
        public string ForeignKey { get; private set; }
    }

    /// <summary>
    /// The rows of the list's type whose foreign key points to this row.
    /// </summary>
    public class OneToManyAttribute : RelationshipAttribute { }

    /// <summary>
    /// The rows of the list's type joined to this row through the rows of IntermediateType.
    /// </summary>
    public class ManyToManyAttribute : RelationshipAttribute
    {
        public ManyToManyAttribute(Type intermediateType) { IntermediateType = intermediateType; }
        public Type IntermediateType { get; private set; }
    }
}
