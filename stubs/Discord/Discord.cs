// Replacement for Discord.Net 0.9, which is not served: the members MyBot calls,
// handing on to Discord.Net.WebSocket and Discord.Net.Commands 3.20.1.
extern alias Core;
extern alias Rest;
extern alias Socket;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core::Discord;
using Rest::Discord.Net.Rest;
using Socket::Discord.WebSocket;

namespace Discord
{
    public enum LogSeverity { Critical, Error, Warning, Info, Verbose, Debug }

    public enum TokenType { Bot }

    public class LogMessageEventArgs : EventArgs
    {
        public string Message { get; }

        internal LogMessageEventArgs(string message)
        {
            Message = message;
        }
    }

    public class DiscordConfigBuilder
    {
        public LogSeverity LogLevel { get; set; }
        public EventHandler<LogMessageEventArgs> LogHandler { get; set; }
    }

    public class Channel
    {
        private readonly IMessageChannel channel;

        internal Channel(IMessageChannel channel)
        {
            this.channel = channel;
        }

        public Task SendMessage(string text) => channel.SendMessageAsync(text);
    }

    public class DiscordClient
    {
        internal readonly DiscordSocketClient Socket;
        internal readonly Core::Discord.LogSeverity LogLevel;
        private readonly EventHandler<LogMessageEventArgs> logHandler;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public DiscordClient(Action<DiscordConfigBuilder> configure)
        {
            var config = new DiscordConfigBuilder();
            configure(config);
            logHandler = config.LogHandler;
            LogLevel = Enum.Parse<Core::Discord.LogSeverity>(config.LogLevel.ToString());
            var socketConfig = new DiscordSocketConfig
            {
                LogLevel = LogLevel,
                GatewayIntents = GatewayIntents.Guilds | GatewayIntents.GuildMessages | GatewayIntents.DirectMessages | GatewayIntents.MessageContent
            };
            // DISCORD_API_URL points the bot at another server than Discord, such as stubs/DiscordServer.
            var apiUrl = Environment.GetEnvironmentVariable("DISCORD_API_URL");
            if (apiUrl != null)
                socketConfig.RestClientProvider = _ => DefaultRestClientProvider.Create()(apiUrl);
            Socket = new DiscordSocketClient(socketConfig);
            Socket.Log += Log;
        }

        internal Task Log(LogMessage message)
        {
            logHandler?.Invoke(this, new LogMessageEventArgs(message.ToString()));
            return Task.CompletedTask;
        }

        internal void AddService(object service) => services[service.GetType()] = service;

        public T GetService<T>() => (T)services[typeof(T)];

        public async Task Connect(string token, TokenType tokenType)
        {
            await Socket.LoginAsync(Enum.Parse<Core::Discord.TokenType>(tokenType.ToString()), token, validateToken: false);
            await Socket.StartAsync();
        }

        public void ExecuteAndWait(Func<Task> action)
        {
            action().GetAwaiter().GetResult();
            Task.Delay(-1).Wait();
        }
    }
}
