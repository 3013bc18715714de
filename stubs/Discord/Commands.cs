// Replacement for Discord.Net 0.9, which is not served: its command service, as MyBot calls it,
// dispatching through Discord.Net.Commands 3.20.1.
extern alias Commands;
extern alias Socket;
using System;
using System.Threading.Tasks;
using Commands::Discord.Commands;
using Socket::Discord.Commands;
using Socket::Discord.WebSocket;

namespace Discord.Commands
{
    public class CommandServiceConfigBuilder
    {
        public char? PrefixChar { get; set; }
        public bool AllowMentionPrefix { get; set; }
    }

    public class CommandEventArgs
    {
        public Channel Channel { get; }

        internal CommandEventArgs(Channel channel)
        {
            Channel = channel;
        }
    }

    public class CommandBuilder
    {
        private readonly Commands::Discord.Commands.CommandService service;
        private readonly string name;

        internal CommandBuilder(Commands::Discord.Commands.CommandService service, string name)
        {
            this.service = service;
            this.name = name;
        }

        public void Do(Func<CommandEventArgs, Task> action) =>
            service.CreateModuleAsync("", module => module.AddCommand(name,
                (context, args, services, command) => action(new CommandEventArgs(new Channel(context.Channel))),
                command => { })).GetAwaiter().GetResult();
    }

    public class CommandService
    {
        private readonly Commands::Discord.Commands.CommandService service;

        internal CommandService(DiscordClient client, CommandServiceConfigBuilder config)
        {
            service = new Commands::Discord.Commands.CommandService(new CommandServiceConfig { LogLevel = client.LogLevel });
            service.Log += client.Log;
            client.Socket.MessageReceived += async message =>
            {
                int argPos = 0;
                if (message is SocketUserMessage userMessage
                    && ((config.PrefixChar is char prefix && userMessage.HasCharPrefix(prefix, ref argPos))
                        || (config.AllowMentionPrefix && userMessage.HasMentionPrefix(client.Socket.CurrentUser, ref argPos))))
                    await service.ExecuteAsync(new SocketCommandContext(client.Socket, userMessage), argPos, null);
            };
        }

        public CommandBuilder CreateCommand(string name) => new CommandBuilder(service, name);
    }

    public static class CommandExtensions
    {
        public static DiscordClient UsingCommands(this DiscordClient client, Action<CommandServiceConfigBuilder> configure)
        {
            var config = new CommandServiceConfigBuilder();
            configure(config);
            client.AddService(new CommandService(client, config));
            return client;
        }
    }
}
