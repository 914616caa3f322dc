/*
 * Empty marker type that keys the Gbjl localization resource in the options.
 */
namespace Zalvotia.Ics.Gbjl.Localization
{
    public class GbjlResource
    {
    }
}
