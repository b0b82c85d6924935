/*
 * Defines the EF Core context with booking and key tables; Approved is declared by name as a bool
 * on bookings, and keys use their string value as primary key.
 */
using Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Database
{
    public class BookingContext : DbContext
    {
        public BookingContext(DbContextOptions<BookingContext> options) : base(options)
        {
        }

        public DbSet<BookingModel> Bookings { get; set; }
        public DbSet<AuthKeyModel> AuthKeys { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<BookingModel>().Property<bool>("Approved");
            modelBuilder.Entity<AuthKeyModel>().HasKey(k => k.Key);
        }
    }
}
