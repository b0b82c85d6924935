/*
 * Date helpers for listing the days of a range and detecting booking overlaps, with no state of
 * their own.
 */
using Core.Interfaces.Core;
using Core.Models;

namespace Core.Services
{
    public class DateServices : IDateService
    {
        public List<DateOnly> GetDatesBetween(DateOnly startDate, DateOnly endDate)
        {
            List<DateOnly> dates = new List<DateOnly>();

            // Both ends are inclusive: start day 1 and end day 3 yield days 1, 2 and 3; a start
            // after the end yields an empty list.
            for (DateOnly date = startDate; date <= endDate; date = date.AddDays(1))
            {
                dates.Add(date);
            }

            return dates;
        }

        public bool CheckOverLappingBookings(BookingRequestModel request, List<BookingModel> bookings){
            foreach(var booking in bookings){
                // Inclusive interval test on whole days after dropping the request's time of day:
                // overlap when the request starts no later than the booking ends and the booking
                // starts no later than the request ends. Request days 5–8 against a booking on
                // days 8–10 gives 5 <= 10 and 8 <= 8, so a shared change-over day counts as a
                // conflict.
                if (DateOnly.FromDateTime(request.BeginDate) <= booking.EndDate && booking.BeginDate <= DateOnly.FromDateTime(request.EndDate))
                {
                   return true;
                }
            }
            return false;
        }
    }
}
