/*
 * Drives the WinForms screens without a user. Screens come from Program.OpenScreen. Private
 * controls are read and private handlers are invoked by reflection. A timer closes each message
 * box a handler shows and keeps its caption. The profile test saves a name that a second dialog
 * shows again, and a third dialog fails against a database without the profile tables. The about
 * test reveals hidden options by typed keys and checks that toggling one is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using selvario.Properties;
using Xunit;

public class ScreenTests
{
    private static object Field(object form, string name)
    {
        // GetField returns null for an unknown name, so a renamed field ends in a
        // NullReferenceException here.
        return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    private static void Handle(object form, string handler, EventArgs e)
    {
        // The form is passed as sender, matching the (sender, e) shape of WinForms handlers.
        form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, e });
    }

    /// <summary>
    /// Runs the action and closes each message box that it shows, giving their captions.
    /// </summary>
    private static List<string> Messages(Action action)
    {
        List<string> texts = new List<string>();
        // A WinForms timer ticks on the message loop, and a modal message box pumps that loop, so
        // the tick fires while the action is still blocked.
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied first, because closing one changes
                // Application.OpenForms during the loop.
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        // The caption is taken before Close, so one entry is kept for each box.
                        texts.Add(form.Text);
                        form.Close();
                    }
                }
            };
            timer.Start();
            action();
        }
        return texts;
    }

    private static AppContext WithoutProfileTables()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        // The seed creates only these two tables, so saving a profile against it fails with a
        // missing table.
        File.WriteAllText(Path.Combine(folder, "seed.sql"), "CREATE TABLE Uzivatele (Id INTEGER, Login TEXT); CREATE TABLE Periods (Id INTEGER, Start DATE, End DATE, Kind INTEGER, Name TEXT);");
        // The same engine library is used with the seed database, so only the schema differs.
        File.WriteAllText(Path.Combine(folder, "engine.ini"), "[Engine]\nLibrary=" + Path.Combine(Path.GetDirectoryName(Engine.IniPath()), "libengine.so") + "\nDatabase=seed.sql\n");
        AppContext context = Run.Context(string.Empty, "{}");
        // The session already holds the default path after Run.Context, so the private field is
        // overwritten afterwards.
        typeof(EngineSession).GetField("iniPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(context.GetEngineSession(), Path.Combine(folder, "engine.ini"));
        return context;
    }

    [Fact]
    public void TheProfileDialogKeepsAValidNameAndRefusesAnEmptyOrUncheckedOne()
    {
        AppContext context = Run.Context(string.Empty, "{}");
        using (ProfileDialog dialog = (ProfileDialog)Program.OpenScreen(context, new Settings(), "profile"))
        {
            dialog.Show();
            ((TextBox)Field(dialog, "edName")).Text = "Novák";
            // The OK handler is called directly, so the test does not depend on a button click.
            Handle(dialog, "btnOk_Click", EventArgs.Empty);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            // The name is saved in upper case, so 'Novák' becomes 'NOVÁK'.
            Assert.Equal("NOVÁK", dialog.GetProfile().GetName());
        }
        // A second dialog on the same context shows the saved name, proving it was stored and not
        // only held by the first dialog.
        using (ProfileDialog restarted = (ProfileDialog)Program.OpenScreen(context, new Settings(), "profile"))
        {
            restarted.Show();
            Assert.Equal("NOVÁK", ((TextBox)Field(restarted, "edName")).Text);
            ((TextBox)Field(restarted, "edName")).Text = "  ";
            // A blank name shows exactly one message box, writes a log line at the very end, and
            // leaves the dialog open.
            Assert.Single(Messages(() => Handle(restarted, "btnOk_Click", EventArgs.Empty)));
            Assert.EndsWith("-798653627" + Environment.NewLine, Run.Log(context));
            Assert.NotEqual(DialogResult.OK, restarted.DialogResult);
            Handle(restarted, "btnCancel_Click", EventArgs.Empty);
            Assert.Equal(DialogResult.Cancel, restarted.DialogResult);
        }
        using (ProfileDialog refused = (ProfileDialog)Program.OpenScreen(WithoutProfileTables(), new Settings(), "profile"))
        {
            refused.Show();
            ((TextBox)Field(refused, "edName")).Text = "Dvořák";
            Assert.Single(Messages(() => Handle(refused, "btnOk_Click", EventArgs.Empty)));
            // The log is reached through the profile's context, because that context is not
            // otherwise kept.
            Assert.Contains("no such table: -798653560", Run.Log(refused.GetProfile().GetContext()));
            Assert.NotEqual(DialogResult.OK, refused.DialogResult);
        }
    }

    [Fact]
    public void TheAboutDialogShowsTheProductAndItsOptionsAndSavesThem()
    {
        Settings settings = new Settings();
        // The starting value is read first, because the option is saved, and the two clicks below
        // restore it.
        bool first = settings.FirstOption;
        using (selvario.InfoDialog dialog = (selvario.InfoDialog)Program.OpenScreen(Run.Context(string.Empty, "{}"), settings, "about"))
        {
            dialog.Show();
            Assert.Equal("Program", ((Label)Field(dialog, "productLabel")).Text);
            Panel options = (Panel)Field(dialog, "optionsPanel");
            Assert.False(options.Visible);
            // Typing this sequence into the dialog reveals the hidden options panel.
            foreach (char typed in "x-798633184")
            {
                Handle(dialog, "InfoDialog_KeyPress", new KeyPressEventArgs(typed));
            }
            Assert.True(options.Visible);

            Handle(dialog, "firstOptionButton_Click", EventArgs.Empty);
            // A fresh AppSession reads the value back, which shows it was saved and not only
            // shown.
            Assert.Equal(!first, new AppSession(new Settings()).GetFirstOption());
            Assert.Equal(first ? "-798633144" : "-798633146", ((Button)Field(dialog, "firstOptionButton")).Text);
            Handle(dialog, "firstOptionButton_Click", EventArgs.Empty);
            Assert.Equal(first, new AppSession(new Settings()).GetFirstOption());

            // Escape cancels the dialog.
            Handle(dialog, "InfoDialog_KeyDown", new KeyEventArgs(Keys.Escape));
            Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
        }
    }

    [Theory]
    [InlineData("main")]
    [InlineData("tabs")]
    [InlineData("report")]
    public void TheOtherScreensOpenAndClose(string name)
    {
        Form screen = Program.OpenScreen(Run.Context(string.Empty, "{}"), new Settings(), name);
        screen.Show();
        Assert.True(screen.Visible);
        screen.Close();
        // Closing a modeless form disposes it.
        Assert.True(screen.IsDisposed);
    }
}
