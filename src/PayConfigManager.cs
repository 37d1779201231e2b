/*
 * Loads payConfigList on the first lookup, then finds configs by id with a linear search.
 */
using System.Collections.Generic;

public static class PayConfigManager
{
    private static List<PayConfigItem> m_PayConfigs;

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public static PayConfigItem getPayConfig(int id)
    {
        if (m_PayConfigs == null)
        {
            // The list is set before loading, so with no file it stays empty and loading is never
            // tried again.
            m_PayConfigs = new List<PayConfigItem>();
            FileUtil.loadConfig<List<PayConfigItem>>("payConfigList", ref m_PayConfigs);
        }
        return m_PayConfigs.Find(config => config.id == id);
    }
}
