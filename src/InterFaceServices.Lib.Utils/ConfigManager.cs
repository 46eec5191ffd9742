/*
 * Static wrappers that read the application's configuration file through ConfigurationManager:
 * single appSettings values, connection strings and whole custom sections.
 */
using System.Configuration;

namespace InterFaceServices.iService.Utils
{
    /// <summary>
    /// 配置文件管理
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// 读取指定Key在appSettings配置节点下的值
        /// </summary>
        /// <param name="key">在appSettings节点下的Key</param>
        public static string GetAppSetting(string key)
        {
            // Returns null when the key is absent from appSettings.
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 读取connectionStrings配置节点数据
        /// </summary>
        /// <param name="name">节点用于连接数据库参数的名称</param>
        public static string GetConnectionSetting(string name)
        {
            // For an unknown name the indexer returns null, so reading ConnectionString then
            // throws NullReferenceException.
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }

        /// <summary>
        /// 获取指定配置节点
        /// </summary>
        /// <param name="sectionName">节点名</param>
        public static object GetConfigurationSection(string sectionName)
        {
            return ConfigurationManager.GetSection(sectionName);
        }
    }
}
