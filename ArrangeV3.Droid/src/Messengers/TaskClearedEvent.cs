/*
 * A message class with no members, so only its type carries meaning.
 */
namespace ArrangeV3.Droid.Messengers
{
    class TaskClearedEvent
    {
    }
}
