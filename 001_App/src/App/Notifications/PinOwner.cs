namespace App.Notifications
{
    /// <summary>
    /// The user holding a PIN: GetUserId() is the user ID, GetName() the name.
    /// </summary>
    public class PinOwner
    {
        private readonly int _userId;
        private readonly string _name;

        public PinOwner(int userId, string name)
        {
            _userId = userId;
            _name = name;
        }

        public int GetUserId()
        {
            return _userId;
        }

        public string GetName()
        {
            return _name;
        }
    }
}
