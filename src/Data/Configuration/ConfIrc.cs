/*
 * Declares ConfIrc, a configuration class that holds no members.
 */
namespace Nirc.Data.Configuration
{
    public class ConfIrc
    {
    }
}
