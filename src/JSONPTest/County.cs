/*
 * Defines the county entity, including an optional end date, and the Entity Framework context that
 * exposes counties.
 */
namespace JSONPTest
{
    using System;
    using System.Data.Entity;
  

    public class County
    {
        public int ID { get; set; }

        public string CountyName { get; set; }

        public DateTime? EndDate { get; set; }
    }

    public class CountyContext : DbContext
    {
        public DbSet<County> Counties { get; set; }
    }
}
