/*
 * Declares Config, which groups private fields typed as ConfUI, ConfNirc and ConfIrc.
 */
namespace Nirc.Data.Configuration
{
    public class Config
    {
        ConfUI _ui;
        ConfNirc _nirc;
        ConfIrc _irc;
    }
}
