// Stand-in for SQLiteNetExtensions' read and write extensions: the members the app calls, reading
// and writing the relationships of the model classes one level deep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite.Net;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// The row with that primary key, with its relationships filled, or null when there is none.
        /// </summary>
        public static T GetWithChildren<T>(this SQLiteConnection conn, object pk)
        {
            TableMapping map = TableMapping.Get(typeof(T));
            T element = conn.Query<T>("select * from \"" + map.TableName + "\" where \"" + map.PK.Name + "\" = ?", pk).FirstOrDefault();
            if (element != null)
            {
                GetChildren(conn, element);
            }
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn)
        {
            List<T> elements = conn.Table<T>().ToList();
            foreach (T element in elements)
            {
                GetChildren(conn, element);
            }
            return elements;
        }

        /// <summary>
        /// Fills each relationship property of element: a ManyToOne from its key property, a
        /// OneToMany from the other type's key to this one, a ManyToMany through the join rows.
        /// Lists are never left null.
        /// </summary>
        private static void GetChildren(SQLiteConnection conn, object element)
        {
            TableMapping map = TableMapping.Get(element.GetType());
            object pk = map.PK.GetValue(element);
            foreach (PropertyInfo property in element.GetType().GetProperties().Where(p => p.IsDefined(typeof(RelationshipAttribute))))
            {
                RelationshipAttribute relationship = property.GetCustomAttribute<RelationshipAttribute>();
                if (relationship is ManyToOneAttribute)
                {
                    TableMapping other = TableMapping.Get(property.PropertyType);
                    object key = map.ForeignKey(property.PropertyType, ((ManyToOneAttribute)relationship).ForeignKey).GetValue(element);
                    property.SetValue(element, conn.Query(other, "select * from \"" + other.TableName + "\" where \"" + other.PK.Name + "\" = ?", key).FirstOrDefault());
                    continue;
                }

                TableMapping items = TableMapping.Get(property.PropertyType.GetGenericArguments()[0]);
                List<object> rows;
                if (relationship is ManyToManyAttribute)
                {
                    TableMapping through = TableMapping.Get(((ManyToManyAttribute)relationship).IntermediateType);
                    rows = conn.Query(items, "select i.* from \"" + items.TableName + "\" i join \"" + through.TableName + "\" j on i.\"" + items.PK.Name +
                        "\" = j.\"" + through.ForeignKey(items.Type, null).Name + "\" where j.\"" + through.ForeignKey(map.Type, null).Name + "\" = ?", pk);
                }
                else
                {
                    rows = conn.Query(items, "select * from \"" + items.TableName + "\" where \"" + items.ForeignKey(map.Type, null).Name + "\" = ?", pk);
                }
                IList list = (IList)Activator.CreateInstance(property.PropertyType);
                foreach (object row in rows)
                {
                    list.Add(row);
                }
                property.SetValue(element, list);
            }
        }
    }

    public static class WriteOperations
    {
        /// <summary>
        /// Inserts the row, with each ManyToOne key taken from its object, and a join row for each
        /// item of its ManyToMany lists.
        /// </summary>
        public static void InsertWithChildren(this SQLiteConnection conn, object element)
        {
            SetForeignKeys(element);
            conn.Insert(element);
            foreach (PropertyInfo property in ManyToManyProperties(element.GetType()))
            {
                foreach (object item in Items(property, element))
                {
                    InsertLink(conn, property, element, item);
                }
            }
        }

        /// <summary>
        /// Updates the row and then its ManyToMany lists: the join rows of items no longer listed are
        /// deleted, new items get one, and the join rows of items that stay are kept as they are.
        /// </summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            SetForeignKeys(element);
            conn.Update(element);
            TableMapping map = TableMapping.Get(element.GetType());
            foreach (PropertyInfo property in ManyToManyProperties(element.GetType()))
            {
                TableMapping items = TableMapping.Get(property.PropertyType.GetGenericArguments()[0]);
                TableMapping through = TableMapping.Get(property.GetCustomAttribute<ManyToManyAttribute>().IntermediateType);
                TableMapping.Column otherKey = through.ForeignKey(items.Type, null);
                List<object> links = conn.Query(through, "select * from \"" + through.TableName + "\" where \"" + through.ForeignKey(map.Type, null).Name + "\" = ?", map.PK.GetValue(element));
                List<object> keys = Items(property, element).Select(i => items.PK.GetValue(i)).ToList();
                foreach (object link in links.Where(l => !keys.Contains(otherKey.GetValue(l))))
                {
                    conn.Execute("delete from \"" + through.TableName + "\" where \"" + through.PK.Name + "\" = ?", through.PK.GetValue(link));
                }
                List<object> linked = links.Select(l => otherKey.GetValue(l)).ToList();
                foreach (object item in Items(property, element).Where(i => !linked.Contains(items.PK.GetValue(i))))
                {
                    InsertLink(conn, property, element, item);
                }
            }
        }

        /// <summary>
        /// Deletes the element's row; its related rows and join rows stay.
        /// </summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            TableMapping map = TableMapping.Get(element.GetType());
            conn.Execute("delete from \"" + map.TableName + "\" where \"" + map.PK.Name + "\" = ?", map.PK.GetValue(element));
        }

        private static void SetForeignKeys(object element)
        {
            TableMapping map = TableMapping.Get(element.GetType());
            foreach (PropertyInfo property in element.GetType().GetProperties().Where(p => p.IsDefined(typeof(ManyToOneAttribute))))
            {
                object other = property.GetValue(element);
                if (other != null)
                {
                    map.ForeignKey(property.PropertyType, property.GetCustomAttribute<ManyToOneAttribute>().ForeignKey)
                        .SetValue(element, TableMapping.Get(property.PropertyType).PK.GetValue(other));
                }
            }
        }

        private static IEnumerable<PropertyInfo> ManyToManyProperties(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(ManyToManyAttribute)));
        }

        private static IEnumerable<object> Items(PropertyInfo property, object element)
        {
            IEnumerable list = (IEnumerable)property.GetValue(element);
            return list == null ? new object[0] : list.Cast<object>().ToList();
        }

        private static void InsertLink(SQLiteConnection conn, PropertyInfo property, object element, object item)
        {
            TableMapping through = TableMapping.Get(property.GetCustomAttribute<ManyToManyAttribute>().IntermediateType);
            object link = Activator.CreateInstance(through.Type);
            through.ForeignKey(element.GetType(), null).SetValue(link, TableMapping.Get(element.GetType()).PK.GetValue(element));
            through.ForeignKey(item.GetType(), null).SetValue(link, TableMapping.Get(item.GetType()).PK.GetValue(item));
            conn.Insert(link);
        }
    }
}
