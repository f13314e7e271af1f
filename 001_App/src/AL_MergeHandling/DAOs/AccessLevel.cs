/*
 * Immutable pair of an access level's numeric ID and its name, both set only by the constructor.
 */
namespace AL_MergeHandling.DAOs
{
    public class AccessLevel
    {
        public AccessLevel(int accessLevelId, string accessLevelName)
        {
            AccessLevelId = accessLevelId;
            AccessLevelName = accessLevelName;
        }

        public int AccessLevelId { get; private set; }

        public string AccessLevelName { get; private set; }
    }
}
