/*
 * Holds one LocalizedStrings instance shared by the whole application and sets its culture to
 * "en-US" after base startup runs.
 */
using System.Windows;

namespace ZaltaRex;


public partial class App : Application
{
    public static LocalizedStrings LocalizedStrings { get; } = new LocalizedStrings();

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        LocalizedStrings.SetCulture("en-US");
    }


}
