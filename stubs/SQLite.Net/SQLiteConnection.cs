// Stands in for SQLite.Net-PCL's SQLiteConnection and TableQuery (the library is not served here).
// The work is handed on to sqlite-net-pcl. As in the replaced library, TableQuery<T> has no
// predicate First, FirstOrDefault or Any: those run over the loaded rows (LINQ to objects).
// sqlite-net's Commit resets the transaction depth of a batch insert running on another thread,
// so batch inserts and Commit take one lock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SQLite.Net
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        private readonly object transactionLock = new object();

        public SQLiteConnection(string databasePath) : base(databasePath)
        {
        }

        public new TableQuery<T> Table<T>() where T : new()
        {
            return new TableQuery<T>(base.Table<T>());
        }

        public int InsertOrIgnore(object obj)
        {
            return Insert(obj, "OR IGNORE");
        }

        public int InsertOrIgnoreAll(IEnumerable objects)
        {
            if (objects == null) return 0;
            lock (transactionLock) return InsertAll(objects, "OR IGNORE");
        }

        public int InsertAll(IEnumerable objects)
        {
            lock (transactionLock) return base.InsertAll(objects);
        }

        public new void Commit()
        {
            lock (transactionLock) base.Commit();
        }
    }

    public class TableQuery<T> : IEnumerable<T>
    {
        private readonly SQLite.TableQuery<T> query;

        internal TableQuery(SQLite.TableQuery<T> query)
        {
            this.query = query;
        }

        public TableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            return new TableQuery<T>(query.Where(predicate));
        }

        public TableQuery<T> OrderByDescending<TValue>(Expression<Func<T, TValue>> orderExpr)
        {
            return new TableQuery<T>(query.OrderByDescending(orderExpr));
        }

        public T FirstOrDefault()
        {
            return query.FirstOrDefault();
        }

        public List<T> ToList()
        {
            return query.ToList();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
