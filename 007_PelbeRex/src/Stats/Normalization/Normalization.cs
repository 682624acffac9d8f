/*
 * A console demo builds three parents and eighteen children, each child carrying a string key and
 * a quantity, and feeds a list of them through RelativeQuantityCalculator. Parent only holds an
 * integer id. Child fits IGroup<string,int> by reporting ChildId as its grouping key, its parent's
 * id as the parent grouping key and ChildQuantity as the observed quantity. The calculator first
 * needs setNormalizedBasePeak, which picks a template group and scales every group onto it. Only
 * then can getScaledRefinedRelativeQuantity turn those scaled values into percentages of the
 * largest one.
 */
using System;
using System.Collections.Generic;
using PelbeRex.Stats.Normalization.RelativeWithinGroup;

namespace PelbeRex.Stats.Normalization
{
    class NormalizationTestClass
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Console.WriteLine("Normalization Test");

            Parent test1 = new Parent(1);
            Parent test2 = new Parent(2);
            Parent test3 = new Parent(3);

            Child test1y1 = new Child(test1);
            test1y1.ChildId = "y1";
            test1y1.ChildQuantity = 1000;

            Child test1y2 = new Child(test1);
            test1y2.ChildId = "y2";
            test1y2.ChildQuantity = 2000;

            Child test1y3 = new Child(test1);
            test1y3.ChildId = "y3";
            test1y3.ChildQuantity = 3000;

            Child test1y4 = new Child(test1);
            test1y4.ChildId = "y4";
            test1y4.ChildQuantity = 4000;

            Child test1y5 = new Child(test1);
            test1y5.ChildId = "y5";
            test1y5.ChildQuantity = 5000;

            Child test1y6 = new Child(test1);
            test1y6.ChildId = "y6";
            test1y6.ChildQuantity = 8000;

            Child test2y1 = new Child(test2);
            test2y1.ChildId = "y10";
            test2y1.ChildQuantity = 100;

            Child test2y2 = new Child(test2);
            test2y2.ChildId = "y20";
            test2y2.ChildQuantity = 200;

            Child test2y3 = new Child(test2);
            test2y3.ChildId = "y30";
            test2y3.ChildQuantity = 300;

            Child test2y4 = new Child(test2);
            test2y4.ChildId = "y40";
            test2y4.ChildQuantity = 400;

            Child test2y5 = new Child(test2);
            test2y5.ChildId = "y50";
            test2y5.ChildQuantity = 500;

            Child test2y6 = new Child(test2);
            test2y6.ChildId = "y60";
            test2y6.ChildQuantity = 800;
            
            Child test3y1 = new Child(test3);
            test3y1.ChildId = "y1";

            Child test3y2 = new Child(test3);
            test3y2.ChildId = "y2";

            Child test3y3 = new Child(test3);
            test3y3.ChildId = "y3";

            Child test3y4 = new Child(test3);
            test3y4.ChildId = "y4";

            Child test3y5 = new Child(test3);
            test3y5.ChildId = "y5";

            Child test3y6 = new Child(test3);
            test3y6.ChildId = "y6";


            // The list holds the six entries of parent 1 and five of parent 2, which is eleven
            // distinct keys. Group 1 leaves 5 keys unmatched against group 2's 6, so it becomes
            // the template. The groups share no key, so group 2 is scaled by the ratio of
            // whole-group sums, 23000/1500. For example, 500 becomes about 7666.7, the base peak
            // is 8000 from y6, and getRelativeQuantity gives y50 about 95.8.
            List<IGroup<string,int>> myGroup = new List<IGroup<string,int>>() 
            {test1y1,test1y2,test1y3,test1y4,test1y5,test1y6,test2y1,test2y2,test2y3,test2y4,test2y5};


            RelativeQuantityCalculator<string,int> norms = new RelativeQuantityCalculator<string,int>(null,true);
            
            
            // Without this call the base quantity stays NaN and every relative quantity comes back
            // as 0.
            norms.setNormalizedBasePeak(myGroup);

            norms.getScaledRefinedRelativeQuantity(myGroup, new GroupMedianStrategy());

        }

    }

    public class Parent
    {
        private int parentId;

        public Parent(int id) 
        {
            parentId = id;
        }

        public int getParentID() 
        {
            return parentId;
        }

        public override string ToString()
        {
            return getParentID().ToString();
        }

    }


    public class Child : IGroup<string,int>
    {
        private Parent myParent;

        public String ChildId { get; set; }

        public double ChildQuantity { get; set; }

        public Child ( Parent p) 
        {
            myParent = p;
        }

        public override string ToString()
        {
            return ChildId;
        }

        /// <summary>
        /// The longKey flag is ignored, so short and long keys are both ChildId.
        /// </summary>
        public string getEntityGroupingKey(bool longKey = true)
        {
            return ChildId;
        }
        public int getEntityParentGroupingKey(bool longKey = true) 
        {
            return myParent.getParentID();
        }

        public double getEntityObservedQuantity(String valueType, bool recalculate)
        {
            return this.ChildQuantity;
        }

        /// <summary>
        /// Throws on every call; the calculator only asks for observed quantities and grouping
        /// keys.
        /// </summary>
        public double getEntityPredictedQuantity(string valueType = null)
        {
            throw new NotSupportedException();
        }


    }
    
}
