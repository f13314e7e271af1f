using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AL_MergeHandling.DAOs;
using Bridges;
using Net2Base.DAO;

namespace AL_MergeHandling
{
    public interface IAccessLevelResolver
    {
        /// <summary>
        /// The access level for a user's level names, or null when none of them exists.
        /// </summary>
        AccessLevel Resolve(List<string> accessLevelNames);

        /// <summary>
        /// Ends the run.
        /// </summary>
        void EndRun();
    }

    /// <summary>
    /// The server's access levels as the resolver needs them.
    /// </summary>
    public class AccessLevelSource
    {
        /// <summary>
        /// Prefix of the names of merged access levels.
        /// </summary>
        public static string MergedNamePrefix;

        private readonly OemGateway _gateway;

        public AccessLevelSource(OemGateway gateway)
        {
            _gateway = gateway;
        }

        /// <summary>
        /// The ID of the level, or -1 when there is none of that name.
        /// </summary>
        public int GetId(string name)
        {
            try
            {
                return _gateway.GetAccessLevelIdByName(name);
            }
            catch (GatewayException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Gives the level the areas and timezones of all the source levels; creates it if needed.
        /// </summary>
        public int Merge(string name, List<int> sourceIds)
        {
            List<AccessLevelDetailItem> details = new List<AccessLevelDetailItem>();
            foreach (int sourceId in sourceIds)
            {
                DataSet dataSet = _gateway.GetAccessLevelDetailDataSet(sourceId);
                if (dataSet == null || dataSet.Tables.Count == 0)
                {
                    continue;
                }
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    int area = Convert.ToInt32(row["AreaID"]);
                    int timezone = Convert.ToInt32(row["TimezoneID"]);
                    if (!details.Any(d => d.GetAreaId() == area && d.GetTimezoneId() == timezone))
                    {
                        details.Add(new AccessLevelDetailItem(area, timezone));
                    }
                }
            }
            int id = GetId(name);
            bool stored = id < 0 ? _gateway.AddAccessLevel(name, details.ToArray()) : _gateway.UpdateAccessLevel(id, name, details.ToArray());
            if (!stored)
            {
                throw new GatewayException("Cannot store access level " + name + ": " + _gateway.GetLastErrorMessage());
            }
            return id < 0 ? GetId(name) : id;
        }
    }

    /// <summary>
    /// Finds the access level for the level names of a user. Without merging it is the first name
    /// that exists; with merging, several names give one level holding all their areas, named
    /// AccessLevelSource.MergedNamePrefix + the names, built once per run.
    /// </summary>
    public class AccessLevelResolver : IAccessLevelResolver
    {
        private readonly AccessLevelSource _source;
        private readonly Dictionary<string, AccessLevel> _merged = new Dictionary<string, AccessLevel>();
        private bool _merge;

        public AccessLevelResolver(AccessLevelSource source)
        {
            _source = source;
        }

        /// <summary>
        /// Starts a run, with or without merging.
        /// </summary>
        public void StartRun(bool merge)
        {
            _merge = merge;
            _merged.Clear();
        }

        AccessLevel IAccessLevelResolver.Resolve(List<string> accessLevelNames)
        {
            List<string> names = accessLevelNames.Distinct().ToList();
            if (!_merge || names.Count == 1)
            {
                foreach (string name in names)
                {
                    int id = _source.GetId(name);
                    if (id >= 0)
                    {
                        return new AccessLevel(id, name);
                    }
                }
                return null;
            }

            names.Sort(StringComparer.Ordinal);
            string mergedName = AccessLevelSource.MergedNamePrefix + string.Join("+", names);
            if (mergedName.Length > UF.AccessLevelName.MaxFieldLength)
            {
                mergedName = mergedName.Substring(0, UF.AccessLevelName.MaxFieldLength);
            }
            AccessLevel level;
            if (!_merged.TryGetValue(mergedName, out level))
            {
                List<int> ids = names.Select(n => _source.GetId(n)).Where(id => id >= 0).ToList();
                level = ids.Count == 0 ? null : new AccessLevel(_source.Merge(mergedName, ids), mergedName);
                _merged.Add(mergedName, level);
            }
            return level;
        }

        void IAccessLevelResolver.EndRun()
        {
            _merged.Clear();
        }
    }
}
