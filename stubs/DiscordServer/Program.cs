// Stand-in for Discord, which can't be reached from here: a server on 127.0.0.1 that plays one guild
// with one text channel and one user, enough for a Discord.Net bot to connect and answer.
// Each line typed on standard input is a message from the user in that channel;
// each message the bot posts is printed on standard output. Any token is accepted.
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;

// CommandEventArgs here carries only the channel, while Discord.Net 0.9's also gives the message,
// user and server.
var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5005/";
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Discord stand-in on {prefix}api/v10/; the bot is <@1000>");
WebSocket gateway = null;
int sequence = 0;

_ = Task.Run(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
        Dispatch("MESSAGE_CREATE", $$"""{"channel_id":"4000","author":{"id":"2000","username":"user"},"content":{{JsonSerializer.Serialize(line)}}}""");
});
while (true)
{
    var context = await listener.GetContextAsync();
    _ = Task.Run(() => Serve(context));
}

async Task Serve(HttpListenerContext context)
{
    if (context.Request.IsWebSocketRequest)
    {
        await Gateway((await context.AcceptWebSocketAsync(null)).WebSocket);
        return;
    }
    var path = context.Request.Url.AbsolutePath;
    // Every served request is answered with an empty object, where Discord answers a message post
    // with the created message.
    var answer = "{}";
    if (path == "/api/v10/gateway/bot")
        answer = $$"""{"url":"{{prefix.Replace("http", "ws")}}gateway","shards":1}""";
    else if (context.Request.HttpMethod == "POST" && path == "/api/v10/channels/4000/messages")
        Console.WriteLine(JsonDocument.Parse(context.Request.InputStream).RootElement.GetProperty("content").GetString());
    else
    {
        Console.Error.WriteLine($"not served: {context.Request.HttpMethod} {path}");
        context.Response.StatusCode = 404;
    }
    context.Response.ContentType = "application/json";
    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(answer));
    context.Response.Close();
}

async Task Gateway(WebSocket socket)
{
    Send(socket, """{"op":10,"d":{"heartbeat_interval":41250}}""");
    var buffer = new byte[65536];
    while (socket.State == WebSocketState.Open)
    {
        var received = await socket.ReceiveAsync(buffer, CancellationToken.None);
        if (received.MessageType == WebSocketMessageType.Close)
            break;
        switch (JsonDocument.Parse(buffer.AsMemory(0, received.Count)).RootElement.GetProperty("op").GetInt32())
        {
            case 1:
                Send(socket, """{"op":11}""");
                break;
            case 2:
                gateway = socket;
                Dispatch("READY", """{"user":{"id":"1000","username":"bot"},"guilds":[{"id":"3000","unavailable":true}],"private_channels":[]}""");
                Dispatch("GUILD_CREATE", """{"id":"3000","unavailable":false,"roles":[],"channels":[{"id":"4000","name":"general"}],"threads":[],"members":[],"presences":[],"voice_states":[],"guild_scheduled_events":[]}""");
                Console.WriteLine("the bot is connected");
                break;
        }
    }
}

void Dispatch(string type, string data)
{
    if (gateway != null)
        Send(gateway, $$"""{"op":0,"t":"{{type}}","s":{{Interlocked.Increment(ref sequence)}},"d":{{data}}}""");
}

void Send(WebSocket socket, string message)
{
    lock (socket)
        socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
}
