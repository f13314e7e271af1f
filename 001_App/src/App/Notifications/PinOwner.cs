namespace App.Notifications
{
    /// <summary>
    /// The user holding a PIN: A() is the user ID, a() the name.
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

        public int A()
        {
            return _userId;
        }

        public string a()
        {
            return _name;
        }
    }
}
