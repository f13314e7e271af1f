/*
 * Holds one shared set of column caption strings taken from the Lang resources.
 */
using System;

using Net2Base.DAO;


namespace Net2CSVSyncServerMgr.DAOs
{
    public class Net2References
    {
        public static Net2References Instance
        {
            get
            {
                return GetInstance();
            }
        }

        private static Net2References GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Net2References();
            }

            // Each read of Instance reloads all six captions. They therefore follow the resource
            // culture in effect at that moment, and any value a caller assigned to a field is
            // overwritten.
            m_instance.SetLanguage();

            return m_instance;
        }

        private void SetLanguage()
        {
            // While Lang.Culture is unset, ResourceManager looks up each string for the current
            // thread's UI culture.
            this.ACCESS_LEVEL_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.accessLevelColumn;
            this.DEPARTMENT_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.departmentColumn;
            this.KEY_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.keyColumn;
            this.CARD_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.cardColumn;
            this.LICENCE_PLATE_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.licencePlateColumn;
            this.NOT_ASSIGNED_COLUMN = Net2CSVSyncServerMgr.Resources.Lang.notAssignedColumn;
        }

        static Net2References m_instance = null;

        public String ACCESS_LEVEL_COLUMN;
        public String DEPARTMENT_COLUMN;
        public String KEY_COLUMN;
        public String CARD_COLUMN;
        public String LICENCE_PLATE_COLUMN;
        public String NOT_ASSIGNED_COLUMN;
    }
}
