/*
 * Wires the booking API: it registers the SQLite context, repositories and services, creates the
 * schema at startup, then maps endpoints that resolve a service per request. The request and
 * approval endpoints turn a null result into 400 or 404.
 */
using Core.Interfaces.Core;
using Core.Interfaces.Database;
using Core.Interfaces.ICalHandler;
using Core.Models;
using Core.Services;
using Database;
using ICalHandler;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);

// The connection string comes from the configuration key ConnectionStrings:Database, which the
// tests set through an environment variable.
builder.Services.AddDbContext<BookingContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Database")));
builder.Services.AddScoped<IBookingRepo, BookingRepo>();
builder.Services.AddScoped<IAuthRepo, AuthRepo>();
// Registers a typed client, so ICalanderServices gets its HttpClient from the client factory.
builder.Services.AddHttpClient<IICalanderServices, ICalanderServices>();
builder.Services.AddScoped<EmailServices>();
builder.Services.AddScoped<IDateService, DateServices>();
builder.Services.AddScoped<IBookingService, BookingServices>();
builder.Services.AddScoped<IAuthorizationServices, AuthorizationServices>();
builder.Services.AddScoped<IcsServices>();

var app = builder.Build();

// EnsureCreated builds the tables when the database is new and has to run before the first
// request; a scope is needed because the context is scoped.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<BookingContext>().Database.EnsureCreated();
}

app.MapGet("api/booking/GetAllBookings", (IBookingService bookingService) => bookingService.GetAllBookings());
app.MapPost("api/booking/RequestBooking", async (BookingRequestModel bookingRequest, IBookingService bookingService) =>
    await bookingService.RequestBooking(bookingRequest) is { } request ? Results.Ok(request) : Results.BadRequest());
app.MapGet("api/booking/ApproveBooking", async (string id, IBookingService bookingService) =>
    await bookingService.ApproveBooking(id) is { } booking ? Results.Ok(booking) : Results.NotFound());
app.MapGet("api/ics/GetIcalFile", async (IcsServices icsServices) => Results.Text(await icsServices.GetIcalFile(), "text/calendar"));
app.MapPost("api/auth/GenerateNewKey", (IAuthorizationServices authorizationServices) => authorizationServices.GenerateNewKey());
app.MapGet("api/auth/Authorize", (string key, IAuthorizationServices authorizationServices) => authorizationServices.Authorize(key));

app.Run();
