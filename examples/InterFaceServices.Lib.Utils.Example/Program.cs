/*
 * Reads an app setting and the "Main" connection string from the running program's own config and
 * logs both. It then round-trips the connection string through DES with the library's shared Key.
 * Last, it builds a two-row order table, maps it to Order entities, prints them, and prints the
 * first row as XML.
 */
using System;
using System.Data;
using InterFaceServices.iService.Utils;

namespace InterFaceServices.Lib.Utils.Example
{
    /// <summary>
    /// 订单实体
    /// </summary>
    public class Order
    {
        /// <summary>
        /// The property names and types match the columns built in Main, so each row maps onto one
        /// Order.
        /// </summary>
        public int Id { get; set; }
        public string Product { get; set; }
        public decimal Amount { get; set; }
    }

    public class Program
    {
        public static void Main()
        {
            // 读取调用程序的配置文件并写入日志
            string serviceName = ConfigManager.GetAppSetting("ServiceName");
            string connection = ConfigManager.GetConnectionSetting("Main");
            LoggerManager.Info("ServiceName: " + serviceName);
            LoggerManager.Info("Main: " + connection);

            // 加密连接字符串后再解密
            string cipher = CryptographyProvider.DESEncrypt(connection, CryptographyProvider.Key);
            // The tests show that DESDecrypt returns its input unchanged when it cannot decrypt,
            // so a failed round trip shows up in the equality check below, not as an exception.
            string text = CryptographyProvider.DESDecrypt(cipher, CryptographyProvider.Key);
            Console.WriteLine("Encrypted: " + cipher);
            Console.WriteLine("Decrypted: " + text + (text == connection ? " (equal to the original)" : " (differs from the original)"));

            // 数据表转换为实体集合
            DataTable table = new DataTable("Order");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add(1, "Keyboard", 99.5m);
            table.Rows.Add(2, "Mouse", 45m);
            // Each row becomes one Order, so this prints two lines: Keyboard 99.5 and Mouse 45.
            foreach (Order order in table.ToEntities<Order>())
            {
                Console.WriteLine("Order {0}: {1}, {2}", order.Id, order.Product, order.Amount);
            }
            // BuildXml gives an element named Order with one child per column value, in column
            // order.
            Console.WriteLine(XmlManager.BuildXml(table.Rows[0], "Order"));
        }
    }
}
