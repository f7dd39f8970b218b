using System.Linq;
using System.Text;
using System.Net.Mail;

namespace JalveLia.Common
{
    /// <summary>
    /// 邮件发送
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="smtpServer">邮件服务器</param>
        /// <param name="userName">发件人</param>
        /// <param name="pwd">邮箱密码</param>
        /// <param name="nickName">昵称</param>
        /// <param name="fromEmail">发送人邮件地址</param>
        /// <param name="toEmail">收件人邮件地址</param>
        /// <param name="subj">主题</param>
        /// <param name="bodys">内容</param>
        public static void SendMail(string smtpServer,int smtpServerPort,bool EnableSsl, string userName, string pwd, string nickName, string fromEmail, string toEmail, string subj, string bodys)
        {
            //实例化SmtpClient邮件对象
            SmtpClient smtpClient = new SmtpClient();
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;//指定电子邮件发送方式
            smtpClient.Host = smtpServer; //指定SMTP服务器
            // When true, the connection to the SMTP server is secured with SSL before login; the
            // port must match the server's mode.
            smtpClient.EnableSsl = EnableSsl;
            smtpClient.Port = smtpServerPort;
            // The user name and password are sent to the server to log in on every send.
            smtpClient.Credentials = new System.Net.NetworkCredential(userName, pwd); //指定登录服务器的用户名和密码
            //实例化 MailAddress,指定发送人地址昵称和收件人地址
            MailAddress from = new MailAddress(fromEmail, nickName);
            // Only one recipient is allowed; a malformed address throws before anything is sent.
            MailAddress to = new MailAddress(toEmail);
            //创建 MailMessage 表示电子邮件的类
            MailMessage message = new MailMessage(from, to);
            message.Subject = subj;//邮件主题
            message.Body = bodys;//邮件内容
            // UTF-8 carries every character of the body, whatever the system code page.
            message.BodyEncoding = Encoding.UTF8;//邮件主体的编码集
            // The body is treated as HTML, so plain-text line breaks do not show.
            message.IsBodyHtml = true;//邮件是否为Html格式
            message.Priority = MailPriority.Normal;//邮件优先级
            //用SmtpClient对象，发送Email
            // Both are disposed, also when sending throws, so the connection and message close.
            using (message)
            using (smtpClient)
            {
                smtpClient.Send(message);
            }
        }
    }
}
