// Role, sex and message-type names; the scripts compare their ToString() with strings from the server.
// Decision: every spelling of a role is an alias of one value, and an aliased enum value prints its
// first declared name, so all guardian spellings print "Guardian" and all child spellings print "Child".
// The server stores and sends exactly "Guardian" for a guardian and "Child" for a child (602 sends
// these, and "Icy" prints "Guardian"); sex is "男"/"女"; an invitation message has type "系统".
namespace YouKe.Data
{
    public class StaticValue
    {
        public enum Charactor
        {
            Guardian = 1, Master = Guardian, GURDIAR = Guardian, Gurdiar = Guardian, 大家长 = Guardian,
            MyFamily = Guardian, peer = Guardian, Icy = Guardian,
            Child = 2, CHILD = Child, 小主人 = Child,
        }

        public enum Sex { 男, 女 }

        public enum messageType { 系统 }
    }
}

namespace CytaTia.Data
{
    // same thing; the nested enums are inherited
    public class StaticValue : YouKe.Data.StaticValue { }
}
