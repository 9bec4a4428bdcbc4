/*
 * Integer gender codes, exposed as static readonly fields.
 */
namespace admob
{
    // 用户性别
    public class AdmobGender
    {
        public static readonly int MALE = 1;
        public static readonly int FEMAIL = 2;
    }
}
