/*
 * Runs the API in process against a local SMTP server that captures outgoing mail and a local HTTP
 * listener that serves listing.ics as the external calendar feed, with a fresh SQLite file for
 * each test. The constructor points the app at these through environment variables before creating
 * the client. The tests drive the endpoints over HTTP and read approval ids and keys back from the
 * captured mail.
 */
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Core.Interfaces.Database;
using Core.Models;
using Ical.Net;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using netDumbster.smtp;
using Xunit;

public class ApiTests : IDisposable
{
    private readonly SimpleSmtpServer _smtp = SimpleSmtpServer.Start(FreePort());
    private readonly HttpListener _calendar = new HttpListener();
    /// <summary>
    /// The factory builds the host only when CreateClient is first called, so the environment
    /// variables set in the constructor still reach its configuration.
    /// </summary>
    private readonly WebApplicationFactory<Program> _factory = new WebApplicationFactory<Program>();
    private readonly HttpClient _client;

    public ApiTests()
    {
        var calendarUrl = $"http://127.0.0.1:{FreePort()}/";
        _calendar.Prefixes.Add(calendarUrl);
        _calendar.Start();
        // Started without awaiting, so it answers requests in the background until Dispose closes
        // the listener.
        _ = ServeCalendar();
        Environment.SetEnvironmentVariable("AIRBNB_ICAL_URL", calendarUrl);
        Environment.SetEnvironmentVariable("SMTP_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("SMTP_PORT", _smtp.Configuration.Port.ToString());
        Environment.SetEnvironmentVariable("SMTP_SSL", "false");
        // xUnit builds a new instance for every test, so each test gets its own empty database
        // file.
        Environment.SetEnvironmentVariable("ConnectionStrings__Database", $"Data Source={Path.GetTempPath()}{Guid.NewGuid()}.db");
        _client = _factory.CreateClient();
    }

    public void Dispose()
    {
        _factory.Dispose();
        _calendar.Close();
        _smtp.Dispose();
    }

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port, which is read back and released for the caller to
        // bind.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private async Task ServeCalendar()
    {
        // Read once from the working directory and returned unchanged for every request.
        var ics = await File.ReadAllBytesAsync("listing.ics");
        while (true)
        {
            var context = await _calendar.GetContextAsync();
            await context.Response.OutputStream.WriteAsync(ics);
            context.Response.Close();
        }
    }

    /// <summary>
    /// Books from the first to the fifth of the given month; two calls with the same month clash,
    /// while different months do not.
    /// </summary>
    private static BookingRequestModel Request(int month) => new BookingRequestModel
    {
        BeginDate = new DateTime(2027, month, 1), EndDate = new DateTime(2027, month, 5), Name = "Anna", Email = "anna@example.com", Message = "Hej"
    };

    private async Task<string> RequestBooking(BookingRequestModel request)
    {
        // Clearing first lets Single find exactly this request's mail; it throws if none or
        // several arrived.
        _smtp.ClearReceivedEmail();
        Assert.Equal(HttpStatusCode.OK, (await _client.PostAsJsonAsync("api/booking/RequestBooking", request)).StatusCode);
        var mail = _smtp.ReceivedEmail.Single().MessageParts[0].BodyData;
        // Captures the id after id= up to the next whitespace, or an empty string when the link is
        // missing.
        return Regex.Match(mail, @"https://localhost:7168/api/booking/ApproveBooking\?id=(\S+)").Groups[1].Value;
    }

    private Task<List<BookingModel>> GetAllBookings() => _client.GetFromJsonAsync<List<BookingModel>>("api/booking/GetAllBookings");

    [Fact]
    public async Task GetAllBookings_ReturnsCalendarBookings()
    {
        var bookings = await GetAllBookings();

        // The database is empty here, so both bookings come from the two events in listing.ics.
        Assert.Equal(2, bookings.Count);
        Assert.Equal("1418fb94e984-1f1b3e8a1b4c@airbnb.com", bookings[0].Id);
        Assert.Equal((new DateOnly(2027, 1, 4), new DateOnly(2027, 1, 8)), (bookings[0].BeginDate, bookings[0].EndDate));
        Assert.Equal(("Reserved", "Reservation code: HMSTANDIN1"), (bookings[0].Summary, bookings[0].Description));
    }

    [Fact]
    public async Task RequestBooking_IsListedOnlyOnceApprovedFromMailedLink()
    {
        var id = await RequestBooking(Request(3));
        Assert.DoesNotContain(await GetAllBookings(), b => b.Id == id);

        Assert.Equal(HttpStatusCode.OK, (await _client.GetAsync("api/booking/ApproveBooking?id=" + id)).StatusCode);

        Assert.Contains(await GetAllBookings(), b => b.Id == id && b.BeginDate == new DateOnly(2027, 3, 1) && b.FullName == "Anna");
        // Same dates as the booking that is now approved, so the overlap is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsJsonAsync("api/booking/RequestBooking", Request(3))).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("api/booking/ApproveBooking?id=unknown")).StatusCode);
    }

    [Fact]
    public async Task GetIcalFile_ExportsApprovedBookingsOnly()
    {
        var approved = await RequestBooking(Request(3));
        await _client.GetAsync("api/booking/ApproveBooking?id=" + approved);
        var pending = await RequestBooking(Request(4));

        var response = await _client.GetAsync("api/ics/GetIcalFile");
        var events = Calendar.Load(await response.Content.ReadAsStringAsync()).Events;

        Assert.Equal("text/calendar", response.Content.Headers.ContentType.MediaType);
        // Feed events come first, then approved database bookings, and the pending one is left
        // out.
        Assert.Equal(new[] { "1418fb94e984-1f1b3e8a1b4c@airbnb.com", "7f3c2d61a0b9-5e8d4c2b9a7f@airbnb.com", approved }, events.Select(e => e.Uid));
        Assert.Equal((new DateOnly(2027, 3, 1), new DateOnly(2027, 3, 5)), (events[2].DtStart.Date, events[2].DtEnd.Date));
        Assert.DoesNotContain(pending, events.Select(e => e.Uid));
    }

    [Fact]
    public async Task GenerateNewKey_MailsKeyThatAuthorizes()
    {
        Assert.True(await (await _client.PostAsync("api/auth/GenerateNewKey", null)).Content.ReadFromJsonAsync<bool>());
        // The only mail holds the new key after the Nyckel label.
        var key = Regex.Match(_smtp.ReceivedEmail.Single().MessageParts[0].BodyData, @"Nyckel: (\S+)").Groups[1].Value;

        Assert.True(await _client.GetFromJsonAsync<bool>("api/auth/Authorize?key=" + key));
        Assert.False(await _client.GetFromJsonAsync<bool>("api/auth/Authorize?key=wrong"));
    }

    [Fact]
    public async Task Authorize_RefusesExpiredKey()
    {
        using var scope = _factory.Services.CreateScope();
        // A key written straight to the repo with an expiry one day ago must not authorize.
        var key = await scope.ServiceProvider.GetRequiredService<IAuthRepo>().CreateNewKey(DateTime.Now.AddDays(-1));

        Assert.False(await _client.GetFromJsonAsync<bool>("api/auth/Authorize?key=" + key.Key));
    }
}
