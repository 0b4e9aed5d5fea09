namespace FenviVia.Entities
{
    /// <summary>
    /// The envelope of every API answer: Result on success, Error and ErrorDescription otherwise.
    /// </summary>
    public class RootObject<T>
    {
        public bool Error { get; set; }
        public string ErrorDescription { get; set; }
        public T Result { get; set; }
        public int TotalPages { get; set; }
    }
}
