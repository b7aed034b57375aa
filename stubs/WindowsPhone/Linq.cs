// Stand-in of the Windows Phone SDK: System.Data.Linq, LINQ to SQL over the phone's local database. A plain JSON
// file in the isolated store stands in for the database engine.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Data.Linq.Mapping;

namespace System.Data.Linq
{
    internal interface ITable
    {
        Type RowType { get; }
        IList Rows { get; }
        IList Pending { get; }
    }

    public sealed class Table<TEntity> : IQueryable<TEntity>, ITable where TEntity : class
    {
        private readonly List<TEntity> rows = new List<TEntity>();
        private readonly List<TEntity> pending = new List<TEntity>();
        private readonly IQueryable<TEntity> query;

        internal Table()
        {
            query = rows.AsQueryable();
        }

        /// <summary>
        /// A null entity is accepted here, whereas LINQ to SQL throws ArgumentNullException.
        /// </summary>
        public void InsertOnSubmit(TEntity entity)
        {
            pending.Add(entity);
        }

        public Type ElementType { get { return query.ElementType; } }
        public Expression Expression { get { return query.Expression; } }
        public IQueryProvider Provider { get { return query.Provider; } }
        Type ITable.RowType { get { return typeof(TEntity); } }
        IList ITable.Rows { get { return rows; } }
        IList ITable.Pending { get { return pending; } }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Fills the Table fields of its subclass, and reads and writes them all as one file, named by
    /// "Data Source=isostore:/file" in the connection string.
    /// </summary>
    public class DataContext
    {
        private readonly string file;
        private readonly Dictionary<string, ITable> tables = new Dictionary<string, ITable>();

        /// <summary>
        /// The file is read only once, here, so rows written later by another DataContext are not
        /// seen. In LINQ to SQL, each query goes to the database.
        /// </summary>
        public DataContext(string fileOrConnection)
        {
            file = fileOrConnection.Substring(fileOrConnection.IndexOf("isostore:/") + "isostore:/".Length);
            foreach (FieldInfo field in GetType().GetFields().Where(f => f.FieldType.IsGenericType
                && f.FieldType.GetGenericTypeDefinition() == typeof(Table<>)))
            {
                ITable table = (ITable)Activator.CreateInstance(field.FieldType, true);
                field.SetValue(this, table);
                tables[field.Name] = table;
            }
            if (DatabaseExists())
            {
                using (Stream stream = Store.OpenFile(file, FileMode.Open))
                using (JsonDocument document = JsonDocument.Parse(stream))
                {
                    foreach (JsonProperty saved in document.RootElement.EnumerateObject())
                    {
                        ITable table = tables[saved.Name];
                        foreach (object row in (IList)saved.Value.Deserialize(typeof(List<>).MakeGenericType(table.RowType)))
                            table.Rows.Add(row);
                    }
                }
            }
        }

        private static IsolatedStorageFile Store
        {
            get { return IsolatedStorageFile.GetUserStoreForApplication(); }
        }

        public bool DatabaseExists()
        {
            return Store.FileExists(file);
        }

        public void CreateDatabase()
        {
            Write();
        }

        /// <summary>
        /// Adds the rows waiting for insertion, refusing a row whose primary key is taken, and writes every table.
        /// </summary>
        public void SubmitChanges()
        {
            foreach (ITable table in tables.Values)
            {
                PropertyInfo key = table.RowType.GetProperties().FirstOrDefault(p =>
                    p.GetCustomAttributes(typeof(ColumnAttribute), false).Cast<ColumnAttribute>().Any(c => c.IsPrimaryKey));
                if (key == null)
                    continue;
                List<object> keys = table.Rows.Cast<object>().Select(key.GetValue).ToList();
                foreach (object row in table.Pending)
                {
                    if (keys.Contains(key.GetValue(row)))
                    {
                        table.Pending.Clear();
                        throw new InvalidOperationException("Cannot add an entity with a key that is already in use.");
                    }
                    keys.Add(key.GetValue(row));
                }
            }
            foreach (ITable table in tables.Values)
            {
                foreach (object row in table.Pending)
                    table.Rows.Add(row);
                table.Pending.Clear();
            }
            Write();
        }

        private void Write()
        {
            using (Stream stream = Store.CreateFile(file))
                JsonSerializer.Serialize(stream, tables.ToDictionary(t => t.Key, t => (object)t.Value.Rows));
        }
    }
}

namespace System.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
    }
}
