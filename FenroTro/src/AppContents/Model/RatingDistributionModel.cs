/*
 * Holds a rating histogram for one item and the statistics derived from it. SetDataType reads the
 * no column into Data_type. SetData fills per-rating counts from up to ten records with rating and
 * cnt columns, then derives the total count, rating sum, most-rated value, average and bar
 * heights. GetStandardDeviation caches its result until the next SetData, and
 * CalculateWeightedRating blends the average with a list-wide one.
 */
using FenroTro.AppData;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.Model
{
    public class RatingDistributionModel
    {
        private int _data_type;
        public int Data_type => _data_type;

        private float _average_rating;
        public float Average_rating => _average_rating;

        private int _total_rating_count;
        public int Total_rating_count => _total_rating_count;

        private int _total_rating;
        public int Total_rating => _total_rating;

        private int _most_rated;
        public int Most_rated => _most_rated;

        public float Weighted_rating { get; private set; }

        /// <summary>
        /// Index i holds the vote count for rating i+1, so ratings run from 1 to
        /// MAX_RAMEN_RATING_VALUE.
        /// </summary>
        private int[] _count_in_rating = new int[LRConst.MAX_RAMEN_RATING_VALUE];
        /// <summary>
        /// Bar heights on a 0 to 80 scale, where the most frequent rating gets 80.
        /// </summary>
        private float[] _height_rate_in_graph = new float[LRConst.MAX_RAMEN_RATING_VALUE];
        public float[] Height_rate_in_graph
        {
            get => _height_rate_in_graph;
            set => _height_rate_in_graph = value;
        }

        /// <summary>
        /// A negative value means not yet computed; GetStandardDeviation fills it on demand, and
        /// ClearData resets it to -1.
        /// </summary>
        private float _standard_deviation = -1;

        public RatingDistributionModel()
        {
            InitData();
        }

        /// <summary>
        /// True when there is nothing to show: no votes or a non-positive average.
        /// </summary>
        public bool CheckData()
            => (Total_rating_count <= 0) || (Average_rating <= 0);

        private void InitData()
        {
            _data_type = 0;
            ClearData();
        }

        private void ClearData()
        {
            Array.Clear(_count_in_rating, 0, _count_in_rating.Length);
            _average_rating = 0;
            _total_rating_count = 0;
            _total_rating = 0;
            _most_rated = 0;
            _standard_deviation = -1;
            Array.Clear(_height_rate_in_graph, 0, _height_rate_in_graph.Length);
        }
        
        /// <summary>
        /// Leaves the histogram untouched; a table that fails either emptiness check leaves
        /// Data_type unchanged and returns false.
        /// </summary>
        public bool SetDataType(Table table)
        {
            if(table.IsNullorEmpty()) { return false; }
            if(table.IsEmpty()) { return false; }

            var record = table.GetRecord();
            if(record.IsNullorEmpty()) { return false; }

            var this_data = record["no"];
            this_data.GetData(ref _data_type);

            return true;
        }

        public bool SetData(Table table)
        {
            if (table.IsNullorEmpty()) { return false; }

            // A table that passes IsNullorEmpty but reports IsEmpty resets everything, Data_type
            // included, and still counts as success.
            if(table.IsEmpty())
            { 
                InitData();
                return true;
            }

            return SetData(table.GetRecordList());
        }

        public bool SetData(List<Record> list_record)
        {
            if (list_record.IsNullorEmpty()) { return false; }

            // Clears earlier results first, so the early return for all-zero counts below leaves a
            // zeroed model rather than stale numbers.
            ClearData();

            Array.Clear(_count_in_rating, 0, _count_in_rating.Length);

            int count = 0;
            foreach (Record record in list_record)
            {
                count++;
                // Only the first ten records are read, counting skipped ones too.
                if(10 < count)
                { break;  }

                var rating = record["rating"];
                var rating_count = record["cnt"];
                // Records with a missing value or a rating outside 1..MAX are skipped. A repeated
                // rating overwrites the earlier count instead of adding to it.
                if (rating.IsNullorEmpty() || rating_count.IsNullorEmpty()) { continue; }

                var current_rating_set = rating.GetInt();
                if (current_rating_set <= 0 ||
                    LRConst.MAX_RAMEN_RATING_VALUE < current_rating_set)
                { continue; }

                // A negative count is clamped to 0.
                var current_rating_count = Math.Max(0, rating_count.GetInt());
                    
                _count_in_rating[current_rating_set - 1] = current_rating_count;
            }

            // 이 아래부터는 실제 화면에 표시 될 데이터로 토탈 결과와 가중치를 매기는 부분.

            // 최다 평점 선정 행위 자체가 무의미
            var max_count = _count_in_rating.Max();
            // All counts are zero, so the model stays cleared and the call still returns true;
            // CheckData then reports no data.
            if (max_count <= 0) { return true; }

            _total_rating_count = _count_in_rating.Sum();

            //최다 평점 개수의 rating 설정
            var max_most_rated_index = _count_in_rating.ToList().IndexOf(max_count);
            _most_rated = max_most_rated_index + 1;

            //평점 비율, 높이를 설정
            float base_rate = max_count;
            int accumulate_rating = 0;
            count = 0;
            foreach (var rating_count in _count_in_rating)
            {
                //평균 계산을 위함.
                _height_rate_in_graph[count] = (rating_count / base_rate) * 80f;

                count++;
                accumulate_rating += count * rating_count;
            }

            _total_rating = accumulate_rating;
            // For those counts and a maximum rating of 5, the sum is 2+10+15+4 = 31 over 13 votes,
            // an average of about 2.385.
            _average_rating = (float)Util.SafeDivision(accumulate_rating, _total_rating_count);

            return true;
        }

        public float GetStandardDeviation()
        {
            // Returns the cached value once computed; because ClearData resets it, each SetData
            // call makes it recompute.
            if (0 <= _standard_deviation) { return _standard_deviation; }

            // With no votes or a zero average there is nothing to measure, so this returns -1
            // without caching.
            if (Total_rating_count <= 0 || _average_rating <= 0) { return -1; }

            int count = 0;
            double result_sum = 0;
            foreach (var current in _count_in_rating)
            {
                count++;

                if (current <= 0) { continue; }

                // Each rating's squared distance from the average is weighted by its count and
                // divided by the total count. For the counts {2,5,5,1,0}, this gives about 9.08 /
                // 13 ≈ 0.698, a deviation of about 0.84.
                var dist = count - _average_rating;
                result_sum += (Math.Pow(dist, 2) * current);
            }

            double average_dist = result_sum / Total_rating_count;
            _standard_deviation = (float)Math.Sqrt(average_dist);

            return _standard_deviation;
        }

        public void CalculateWeightedRating(float min_vote_count, float average_rating_for_entire_list)
        {
            // A non-positive minimum vote count is raised to 1, which keeps the v + m denominator
            // in the formula below positive even when there are no votes.
            if(min_vote_count <= 0)
            { min_vote_count = 1; }

            // 계산식에 대한 설명
            // Weighted_rating = ( v / (v + m)  ) * R + ( m / (v + m) ) * C

            // 各変数の説明
	        // R = 商品の評価
	        // v = その評価につけられているポイント数
	        // m = 最小の有効ポイント数。ここにあたえられた数値未満のものはランキング上、除外される
	        // C = 全商品の評価の平均。

            Weighted_rating = Util.CalculateWeightedRating(_total_rating_count,
                                                        min_vote_count,
                                                        _average_rating,
                                                        average_rating_for_entire_list);
        }
    }
}
