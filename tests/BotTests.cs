using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using lanvanex;
using Xunit;

// The bot, as Program starts it, against the stand-in Discord server on a free loopback port.
public sealed class BotFixture : IDisposable
{
    public readonly StringWriter Log = new StringWriter();
    /// <summary>
    /// A background thread does not keep the test process alive after the tests end.
    /// </summary>
    public readonly Thread Bot = new Thread(() => new MyBot()) { IsBackground = true };
    private readonly Process server;
    private readonly BlockingCollection<string> posted = new BlockingCollection<string>();

    public BotFixture()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        server = Process.Start(new ProcessStartInfo("dotnet", $"DiscordServer.dll {url}")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        });
        server.OutputDataReceived += (sender, e) => posted.Add(e.Data);
        server.BeginOutputReadLine();
        // This drops the server's banner, which also shows that it is listening.
        Next();
        Environment.SetEnvironmentVariable("DISCORD_API_URL", url + "api/v10/");
        // The bot's log goes to Log from other threads while tests read it, so the writer must be
        // synchronized.
        Console.SetOut(TextWriter.Synchronized(Log));
        Bot.Start();
        Assert.Equal("the bot is connected", Next());
    }

    public void Say(string line) => server.StandardInput.WriteLine(line);

    /// <summary>
    /// After 20 s this returns null, so an assertion fails rather than hanging.
    /// </summary>
    public string Next() => posted.TryTake(out var line, 20000) ? line : null;

    public void Dispose() => server.Kill();
}

public class BotTests : IClassFixture<BotFixture>
{
    private readonly BotFixture bot;

    public BotTests(BotFixture bot)
    {
        this.bot = bot;
    }

    [Fact]
    public void StartsConnectsAndLogsAtInfo()
    {
        SpinWait.SpinUntil(() => bot.Log.ToString().Contains("Gateway     Ready"), 20000);
        var log = bot.Log.ToString();
        Assert.Contains("Gateway     Connected", log);
        Assert.Contains("Gateway     Ready", log);
        Assert.DoesNotContain("GET gateway/bot", log);
        Assert.True(bot.Bot.IsAlive);
    }

    [Fact]
    public void HelloAnswersYoGamer()
    {
        bot.Say("!hello");
        Assert.Equal("yo gamer!", bot.Next());
    }

    [Theory]
    [InlineData("!vaa", "ATTACK!")]
    [InlineData("!vb1", "ENEMIES ON THE LEFT FLANK!")]
    [InlineData("!vvk", "STEPPING AWAY FOR A MOMENT!")]
    public void CalloutPostsItsPhrase(string command, string phrase)
    {
        bot.Say(command);
        Assert.Equal(phrase, bot.Next());
    }

    [Fact]
    public void MentionWorksAsPrefix()
    {
        bot.Say("<@1000> vvgg");
        Assert.Equal("GOOD GAME!", bot.Next());
    }

    [Fact]
    public void NoPrefixAndUnknownCommandGetNoAnswer()
    {
        bot.Say("hello");
        bot.Say("!nothing");
        bot.Say("!vvgl");
        // The first two lines must get no reply, or this reply would not be next.
        Assert.Equal("GOOD LUCK!", bot.Next());
    }
}
