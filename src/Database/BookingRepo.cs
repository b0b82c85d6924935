/*
 * Persists booking requests and their approval state through the shared context. Requests are
 * saved without setting Approved, ApproveBooking sets it to true, and GetBookings returns only
 * approved rows.
 */
using Core.Interfaces.Database;
using Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Database
{
    public class BookingRepo : IBookingRepo
    {
        private readonly BookingContext _context;

        public BookingRepo(BookingContext context)
        {
            _context = context;
        }

        public async Task<BookingModel> AddNewBookingRequest(BookingRequestModel request)
        {
            var booking = new BookingModel
            {
                FullName = request.Name,
                Summary = request.Name,
                Email = request.Email,
                BeginDate = DateOnly.FromDateTime(request.BeginDate),
                EndDate = DateOnly.FromDateTime(request.EndDate),
                Description = request.Message
            };
            _context.Bookings.Add(booking);
            await _context.SaveChangesAsync();
            return booking;
        }

        public async Task<List<BookingModel>> GetBookings()
        {
            // EF.Property reads Approved by name inside the query, so the filter runs in the
            // database.
            return await _context.Bookings.Where(b => EF.Property<bool>(b, "Approved")).ToListAsync();
        }

        public async Task<BookingModel> ApproveBooking(string id)
        {
            var booking = await _context.Bookings.FindAsync(id);
            if (booking != null)
            {
                _context.Entry(booking).Property("Approved").CurrentValue = true;
                await _context.SaveChangesAsync();
            }
            // Null when the id is unknown; the endpoint turns this into 404.
            return booking;
        }
    }
}
