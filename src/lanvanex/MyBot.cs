/*
 * Runs a Discord bot that answers fixed chat commands with set callout messages. The constructor
 * builds the client with logging routed to Log. It then enables the command service with a '!'
 * prefix or a mention of the bot, and registers each command name with a handler that posts one
 * fixed string back to the channel the command came from. Registration finishes before the
 * connection is opened, so every command is in place when the first message can arrive. The final
 * ExecuteAndWait call connects with a bot token and blocks, so the constructor, and Main that
 * calls it, keep running for the life of the client. No state is kept between commands, and each
 * reply depends only on the command name.
 */
using System;
using Discord.Commands;
using Discord;

namespace lanvanex
{
    class MyBot
    {
        /// <summary>
        /// Client that owns the connection; it is configured once in the constructor, and passes
        /// log output at Info severity and above to Log.
        /// </summary>
        private DiscordClient discord;
        /// <summary>
        /// Command service taken from the client after UsingCommands has enabled it; the
        /// constructor reassigns it before each registration, and every handler is attached through
        /// it.
        /// </summary>
        private CommandService commands;

        /// <summary>
        /// Does all setup and then runs the bot, so constructing the object is what starts it, and
        /// the call doesn't return while the client is running.
        /// </summary>
        public MyBot()
        {
            // The lambda fills in the client's configuration as the client is created, which is
            // why the logging settings go here.
            discord = new DiscordClient(x =>
            {
                // Messages less severe than Info, such as verbose or debug output, are dropped
                // before they reach Log.
                x.LogLevel = LogSeverity.Info;
                x.LogHandler = Log;
            });

            // Must run before the GetService<CommandService> call below, because this call is what
            // registers the command service; the lambda sets how a message is recognised as a
            // command.
            discord.UsingCommands(x =>
            {
                // With this prefix, typing "!vaa" in a channel runs the vaa command; a message
                // without the prefix is not treated as a command unless it starts by mentioning
                // the bot.
                x.PrefixChar = '!';
                // Lets a message that starts by mentioning the bot, followed by a command name
                // such as hello, run that command without the '!' prefix.
                x.AllowMentionPrefix = true;
            });

            commands = discord.GetService<CommandService>();

            // Each CreateCommand call registers a name, and Do attaches the handler that runs when
            // that name is invoked; e carries the invoking message's context, so e.Channel sends
            // the reply to the channel where the command was typed.
            commands.CreateCommand("hello")
                .Do(async (e) =>
                {
                    // Awaiting SendMessage means the handler finishes only after the reply has
                    // been sent; for example, "!hello" posts "yo gamer!".
                    await e.Channel.SendMessage("yo gamer!");
                });

            commands = discord.GetService<CommandService>();

            // The vv-prefixed names here and at the end send short acknowledgements such as good
            // game, good luck, OK, yes and no.
            commands.CreateCommand("vvgg")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("GOOD GAME!");
                });

            commands = discord.GetService<CommandService>();

            commands.CreateCommand("vvgl")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("GOOD LUCK!");
                });

            commands = discord.GetService<CommandService>();

            // The va commands send attack calls. A trailing 1, 2 or 3 picks the left flank, the
            // middle or the right flank, the same mapping used by the vb, vc, vd, vh, vsa and vsd
            // groups, so "!va3" posts "ATTACK RIGHT FLANK!".
            commands.CreateCommand("vaa")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("va1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("va2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK UP THE MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("va3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            // In the attack and defend groups, a letter suffix names a target instead of a lane: e
            // for the siege engine here and in vde, and g for the objective in vag, vdg, vsag and
            // vsdg.
            commands.CreateCommand("vae")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK THE SEIGE ENGINE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vag")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ATTACK THE OJECTIVE!");
                });

            commands = discord.GetService<CommandService>();
            // The vb commands report where enemies are or how they move; the b, e, g, i and s
            // suffixes cover returned to base, behind, on the point, incoming and spotted.
            commands.CreateCommand("vb1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES ON THE LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vb2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES ON THE MIDDLE!");
                });


            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vb3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES ON THE RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vbb")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES HAD RETURNED TO BASE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vbe")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES BEHIND US!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vbg")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES ON THE POINT!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vbi")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES INCOMING!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vbs")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("ENEMIES SPOTTED!");
                });

            commands = discord.GetService<CommandService>();
            // The vc commands post warnings for a lane or in general, and vcb calls the team back
            // to base.
            commands.CreateCommand("vc1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("BE CAREFULL LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vc3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("BE CAREFULL RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vc2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("BE CAREFULL MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vcb")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("RETURN TO THE BASE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vcc")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("BE CAREFULL!");
                });

            commands = discord.GetService<CommandService>();
            // The vd commands ask the team to defend a lane, the siege engine or the objective,
            // and vdd asks for defence in general.
            commands.CreateCommand("vd1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vd2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND THE MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vd3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFENED RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vdd")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vde")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND THE SEIGE ENGINE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vdg")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND THE OBJECTIVE!");
                });

            commands = discord.GetService<CommandService>();
            // The ve commands post praise and cheers rather than orders.
            commands.CreateCommand("vea")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("AWESOME!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("veg")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'M THE GREATEST!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("ver")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("YOU ROCK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vew")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("WOOHOO!");
                });

            commands = discord.GetService<CommandService>();
            // The vh commands ask for help: the numbered ones call for defence of a lane, vhh asks
            // for help and vhs asks for healing.
            commands.CreateCommand("vh1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vh2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND THE MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vh3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("DEFEND RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vhh")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("HELP!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vhs")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("NEED HEALING!");
                });

            commands = discord.GetService<CommandService>();
            // The vr commands call a retreat, either as an order or as a warning to save yourself.
            commands.CreateCommand("vrr")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("RETREAT!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vrs")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("SAVE YOUSELF!");
                });

            commands = discord.GetService<CommandService>();
            // The vsa commands announce the sender's own attack in the first person, so "!vsa2"
            // posts "I'LL ATTACK UP THE MIDDLE!"; a means attacking in general and b means the
            // base.
            commands.CreateCommand("vsa1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsa2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK UP THE MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsa3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsaa")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsab")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK THE BASE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsag")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL ATTACK THE OBJECTIVE!");
                });

            commands = discord.GetService<CommandService>();
            // The vsd commands mirror vsa with defend in place of attack, keeping its lane digits
            // and its b and g suffixes, with vsdd for defending in general.
            commands.CreateCommand("vsd1")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND LEFT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsd2")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND THE MIDDLE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsd3")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND RIGHT FLANK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsdd")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsdb")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND THE BASE!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsdg")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'LL DEFEND THE OBJECTIVE!");
                });

            commands = discord.GetService<CommandService>();
            // vso and vsr report the sender's own status: on it, or falling back.
            commands.CreateCommand("vso")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("I'M ON IT!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vsr")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("FALLING BACK!");
                });

            commands = discord.GetService<CommandService>();
            // As in every handler here, the rest of the message is never read; the handler only
            // posts its fixed text.
            commands.CreateCommand("vva")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("OK!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vvy")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("YES!");
                });

            commands = discord.GetService<CommandService>();
            commands.CreateCommand("vvn")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("NO!");
                });

            commands = discord.GetService<CommandService>();
            // vvk posts an away notice; it is the last registration, so every command exists
            // before the connection below is opened.
            commands.CreateCommand("vvk")
                .Do(async (e) =>
                {
                    await e.Channel.SendMessage("STEPPING AWAY FOR A MOMENT!");
                });

            // ExecuteAndWait runs the lambda and then blocks this thread while the client runs,
            // which keeps the process alive, since Main does nothing after constructing the bot.
            discord.ExecuteAndWait(async () =>
            {
                // Opens the connection using the token as a bot account's credentials; commands
                // start answering only once this connection is established.
                await discord.Connect("YOUR_BOT_TOKEN", TokenType.Bot);
            });
        }

        /// <summary>
        /// Receives each log entry the client emits at Info severity or above and prints only its
        /// message text; other fields of e, such as its severity, are not written.
        /// </summary>
        private void Log(object sender, LogMessageEventArgs e)
        {
            Console.WriteLine(e.Message);
        }
        
    }
}
