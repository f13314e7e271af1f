/*
 * Pairs a name with a UFP value. Both are set once in the constructor, and because the setters are
 * private, nothing outside this class can change them afterwards.
 */
using Net2Base.DAO;

namespace App.Notifications
{
	public class FieldMapping
	{
		private string sName;
		private UFP userField;

		public string GetName()
		{
			return sName;
		}
		private void SetName(string strName)
		{
			sName = strName;
		}

		public UFP GetUserField()
		{
			return userField;
		}
		private void SetUserField(UFP value)
		{
			userField = value;
		}

		public FieldMapping(string strName, UFP userField)
		{
			SetName(strName);
			SetUserField(userField);
		}
	}

}
